/*
 * Holds a state or province's reference to its country or region, and keeps the region's
 * StateProvinces collection and this entity's original-value record in step when that reference
 * changes. The CountryRegion setter saves the previous value, stores the new one, runs
 * FixupCountryRegion and then raises PropertyChanged. The change tracker is created on first use
 * and clears the reference when the entity moves to Deleted. The serialization callbacks skip that
 * handling while members are filled, then turn tracking on.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A state or province of a country or region.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CountryRegion))]
    public class StateProvince : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Navigation Properties
        
        private CountryRegion _countryRegion;
        [DataMember()]
        public CountryRegion CountryRegion
        {
            get
            {
                return this._countryRegion;
            }
            set
            {
                // Assigning the same object does nothing, so neither the relation handling nor a
                // notification runs.
                if ((object.ReferenceEquals(this._countryRegion, value) == false))
                {
                    // The previous value is captured before it is overwritten so that
                    // FixupCountryRegion can take this entity out of the old region's collection.
                    CountryRegion previousValue = this._countryRegion;
                    this._countryRegion = value;
                    this.FixupCountryRegion(previousValue);
                    this.OnNavigationPropertyChanged("CountryRegion");
                }
            }
        }
        #endregion
        #region Change Tracking
    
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
        
        /// <summary>
        /// Explicit implementation over a private event, so subscribers attach through an
        /// INotifyPropertyChanged reference; both notify methods raise it.
        /// </summary>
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
                // Created on first access with the state handler attached, so the getter never
                // returns null.
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // Unhooks the old tracker before attaching the new one; after a null assignment
                // the next read creates a fresh tracker.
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
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                // Setting CountryRegion to null goes through the setter, so the old region loses
                // this entity and the original value is recorded as for any other change.
                this.ClearNavigationProperties();
            }
        }
        
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While set, FixupCountryRegion returns at once, so values read from the stream cause
            // no collection edits or records.
            this.IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            this.IsDeserializing = false;
            // Clears the flag before enabling tracking, so each deserialized entity is tracked
            // from then on.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            this.CountryRegion = null;
        }
        #endregion
        #region Association Fixup
        
        private void FixupCountryRegion(CountryRegion previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                // The Contains checks turn each collection update into a no-op when the entity is
                // already where it should be, so this code never adds it twice.
                if (previousValue.StateProvinces.Contains(this))
                {
                    previousValue.StateProvinces.Remove(this);
                }
            }
            if ((this.CountryRegion != null))
            {
                if ((this.CountryRegion.StateProvinces.Contains(this) == false))
                {
                    this.CountryRegion.StateProvinces.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The == compares references. If the recorded original is the new value, the edit
                // undoes an earlier one and the entry is dropped: moving from region A to B
                // records A, and moving back to A removes that record.
                if (ChangeTracker.OriginalValues.ContainsKey("CountryRegion")
                            && (ChangeTracker.OriginalValues["CountryRegion"] == this.CountryRegion))
                {
                    ChangeTracker.OriginalValues.Remove("CountryRegion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CountryRegion", previousValue);
                }
                // A region attached to a tracked entity is made tracked as well, so that its own
                // edits are recorded.
                if (((this.CountryRegion != null) 
                            && (this.CountryRegion.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.CountryRegion.StartTracking();
                }
            }
        }
        #endregion
    }
}
