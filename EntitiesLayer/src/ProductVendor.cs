/*
 * Tracks a vendor's product offer and keeps its UnitMeasure reference in step with that unit's
 * ProductVendors collection. The setter stores the value, lets FixupUnitMeasure move this object
 * between collections and record the original reference, then notifies listeners. A lazily created
 * ObjectChangeTracker drives the rest: a change to Deleted clears the reference. Fixups are
 * skipped during deserialization, and tracking starts when it ends.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A vendor's offer of a product, ordered in a unit of measure.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(UnitMeasure))]
    public class ProductVendor : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Navigation Properties
        
        /// <summary>
        /// The single navigation property, mirrored by UnitMeasure.ProductVendors.
        /// </summary>
        private UnitMeasure _unitMeasure;
        [DataMember()]
        public UnitMeasure UnitMeasure
        {
            get
            {
                return this._unitMeasure;
            }
            set
            {
                if ((object.ReferenceEquals(this._unitMeasure, value) == false))
                {
                    // The previous value is kept so the fixup can remove this offer from that
                    // unit's collection.
                    UnitMeasure previousValue = this._unitMeasure;
                    this._unitMeasure = value;
                    this.FixupUnitMeasure(previousValue);
                    this.OnNavigationPropertyChanged("UnitMeasure");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        /// <summary>
        /// Only states other than Added and Deleted become Modified; nothing shown here calls it.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if ((this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        private ObjectChangeTracker _changeTracker;
    
        [DataMember()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        
        /// <summary>
        /// On a change to Deleted, the unit reference is set to null through its setter, which also
        /// detaches this offer from the unit.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Between the two serialization callbacks, FixupUnitMeasure does nothing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            // After this, every reference change records an original value.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            this.UnitMeasure = null;
        }
        #endregion
        #region Association Fixup
        
        /// <summary>
        /// The Contains tests keep ProductVendors free of duplicates, and the setter's
        /// ReferenceEquals test ends any echo from the other side.
        /// </summary>
        private void FixupUnitMeasure(UnitMeasure previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.ProductVendors.Contains(this))
                {
                    previousValue.ProductVendors.Remove(this);
                }
            }
            if ((this.UnitMeasure != null))
            {
                if ((this.UnitMeasure.ProductVendors.Contains(this) == false))
                {
                    this.UnitMeasure.ProductVendors.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: A to B records A. If the stored original is A and the unit returns to
                // A, the key is removed, since nothing differs.
                if (ChangeTracker.OriginalValues.ContainsKey("UnitMeasure")
                            && (ChangeTracker.OriginalValues["UnitMeasure"] == this.UnitMeasure))
                {
                    ChangeTracker.OriginalValues.Remove("UnitMeasure");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnitMeasure", previousValue);
                }
                // A newly attached unit is put under tracking as well.
                if (((this.UnitMeasure != null) 
                            && (this.UnitMeasure.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.UnitMeasure.StartTracking();
                }
            }
        }
        #endregion
    }
}
