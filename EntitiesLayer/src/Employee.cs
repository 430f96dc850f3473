/*
 * A self-tracking employee with an int key and a collection of PurchaseOrderHeader items kept in
 * step with it. Adding an order points it back at this employee, starts tracking it and records
 * the addition. Removing one clears the back-reference if it still points here and records the
 * removal, but leaves the order's own state alone. When the employee is being marked Deleted, the
 * collection is emptied item by item, so each order is detached and its removal recorded. Tracking
 * starts once the object is deserialized.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// An employee who places purchase orders.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(PurchaseOrderHeader))]
    public class Employee : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        
        private int _employeeID;
        [DataMember()]
        public int EmployeeID
        {
            get
            {
                return this._employeeID;
            }
            set
            {
                if (this._employeeID != value)
                {
                    // Example: a tracked, Unchanged employee with EmployeeID 7 throws on
                    // EmployeeID = 8. An untracked employee, or one still Added, takes the new id.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'EmployeeID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._employeeID = value;
                    this.OnPropertyChanged("EmployeeID");
                }
            }
        }
        #endregion
        #region Navigation Properties
        
        private TrackableCollection<PurchaseOrderHeader> _purchaseOrderHeaders;
        [DataMember()]
        public TrackableCollection<PurchaseOrderHeader> PurchaseOrderHeaders
        {
            get
            {
                // Created lazily with the fixup attached, so every order added through the getter
                // is fixed up.
                if ((this._purchaseOrderHeaders == null))
                {
                    this._purchaseOrderHeaders = new TrackableCollection<PurchaseOrderHeader>();
                    this._purchaseOrderHeaders.CollectionChanged += FixupPurchaseOrderHeaders;
                }
                return this._purchaseOrderHeaders;
            }
            set
            {
                if ((object.ReferenceEquals(this._purchaseOrderHeaders, value) == false))
                {
                    // Replacing the collection works only while tracking is off, as before
                    // OnDeserializedMethod runs. Only the fixup handler is moved; the items in
                    // either collection are neither fixed up nor recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._purchaseOrderHeaders != null))
                    {
                        this._purchaseOrderHeaders.CollectionChanged -= FixupPurchaseOrderHeaders;
                    }
                    this._purchaseOrderHeaders = value;
                    if ((this._purchaseOrderHeaders != null))
                    {
                        this._purchaseOrderHeaders.CollectionChanged += FixupPurchaseOrderHeaders;
                    }
                    this.OnNavigationPropertyChanged("PurchaseOrderHeaders");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states are kept and any other state becomes Modified. This happens
            // only while tracking is on, because the State setter ignores values otherwise.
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
            // Fires from the State setter before the change, so the orders are detached while the
            // employee still has its old state.
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        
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
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // TrackableCollection removes the orders one by one, so each removal raises the fixup
            // with OldItems. A single Reset would carry no old items, and nothing would be
            // detached.
            this.PurchaseOrderHeaders.Clear();
        }
        #endregion
        #region Association Fixup
        
        private void FixupPurchaseOrderHeaders(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Orders restored by the serializer keep their back-references from the wire, and
            // nothing is recorded for them.
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (PurchaseOrderHeader item in e.NewItems)
                {
                    // The back-reference is set even while this employee is untracked; only the
                    // tracking steps below depend on tracking being on.
                    item.Employee = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            // A new order added to a tracked employee becomes tracked too, still
                            // in its default Added state, so it travels as an insert.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PurchaseOrderHeaders", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (PurchaseOrderHeader item in e.OldItems)
                {
                    // Cleared only if it still points here, so an order already reassigned to
                    // another employee keeps its new one.
                    if (ReferenceEquals(item.Employee, this))
                    {
                        item.Employee = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        // A removed order is not marked Deleted; only the removal is recorded.
                        // Removing an order that was added while tracked just cancels its addition
                        // record, leaving nothing pending for this collection.
                        ChangeTracker.RecordRemovalFromCollectionProperties("PurchaseOrderHeaders", item);
                    }
                }
            }
        }
        #endregion
    }
}
