/*
 * Tracks a purchase order line and keeps its PurchaseOrderHeader reference in step with that
 * header's PurchaseOrderDetails collection. Setting the header stores it, runs
 * FixupPurchaseOrderHeader to move the line between collections and record the original reference,
 * then raises PropertyChanged. The lazily created ObjectChangeTracker clears the header on a
 * change to Deleted. HandleCascadeDelete lets another tracker's deletion mark this line deleted.
 * Fixups are skipped during deserialization.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A line of a purchase order. It is deleted with its PurchaseOrderHeader.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(PurchaseOrderHeader))]
    public class PurchaseOrderDetail : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Navigation Properties
        
        /// <summary>
        /// The owning header; the line appears in that header's PurchaseOrderDetails.
        /// </summary>
        private PurchaseOrderHeader _purchaseOrderHeader;
        [DataMember()]
        public PurchaseOrderHeader PurchaseOrderHeader
        {
            get
            {
                return this._purchaseOrderHeader;
            }
            set
            {
                if ((object.ReferenceEquals(this._purchaseOrderHeader, value) == false))
                {
                    PurchaseOrderHeader previousValue = this._purchaseOrderHeader;
                    this._purchaseOrderHeader = value;
                    // The fixup runs after the field holds the new value and before listeners hear
                    // of it.
                    this.FixupPurchaseOrderHeader(previousValue);
                    this.OnNavigationPropertyChanged("PurchaseOrderHeader");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        /// <summary>
        /// Only states other than Added and Deleted become Modified.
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
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// When the tracker this is attached to reports Deleted, the line calls MarkAsDeleted on
        /// itself. It is internal, so only this assembly can attach it.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// Set by the serialization callbacks; while true, the header fixup leaves collections and
        /// tracker untouched.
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
            // From here on, header changes are recorded.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // The setter's fixup removes the line from the old header's PurchaseOrderDetails.
            this.PurchaseOrderHeader = null;
        }
        #endregion
        #region Association Fixup
        
        /// <summary>
        /// Detaches from the previous header and attaches to the new one; the Contains checks
        /// prevent duplicates and stop repeat additions.
        /// </summary>
        private void FixupPurchaseOrderHeader(PurchaseOrderHeader previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.PurchaseOrderDetails.Contains(this))
                {
                    previousValue.PurchaseOrderDetails.Remove(this);
                }
            }
            if ((this.PurchaseOrderHeader != null))
            {
                if ((this.PurchaseOrderHeader.PurchaseOrderDetails.Contains(this) == false))
                {
                    this.PurchaseOrderHeader.PurchaseOrderDetails.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: changing header H1 to H2 records H1. If the stored original is H1 and
                // the line returns to H1, the entry is removed.
                if (ChangeTracker.OriginalValues.ContainsKey("PurchaseOrderHeader")
                            && (ChangeTracker.OriginalValues["PurchaseOrderHeader"] == this.PurchaseOrderHeader))
                {
                    ChangeTracker.OriginalValues.Remove("PurchaseOrderHeader");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("PurchaseOrderHeader", previousValue);
                }
                if (((this.PurchaseOrderHeader != null) 
                            && (this.PurchaseOrderHeader.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    // A header reached from a tracked line is put under tracking as well.
                    this.PurchaseOrderHeader.StartTracking();
                }
            }
        }
        #endregion
    }
}
