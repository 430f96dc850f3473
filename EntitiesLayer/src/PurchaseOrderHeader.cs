/*
 * A self-tracking purchase order header that records its own state and original values in an
 * ObjectChangeTracker and keeps both ends of each relationship in step. Scalar setters call
 * OnPropertyChanged, which marks the entity Modified unless it is Added or Deleted. Foreign-key
 * setters also record the old key and drop a reference whose key no longer matches. Reference
 * setters call a Fixup method that moves this header between the related entities'
 * PurchaseOrderHeaders collections and copies the key, and changes to the details collection run
 * FixupPurchaseOrderDetails. Fixups are skipped during deserialization, tracking is switched on
 * when it completes, and a move to Deleted clears every navigation property.
 */
namespace EntitiesLayer
{
    /// <summary>
    /// The known types let the data contract serializer handle the related entities reached through
    /// the navigation properties. IsReference=true on the contract below keeps shared and cyclic
    /// references, such as a detail pointing back to this header, as single objects rather than
    /// copies or endless recursion.
    /// </summary>
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Vendor))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ShipMethod))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Employee))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PurchaseOrderDetail))]
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class PurchaseOrderHeader : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PurchaseOrderID
        {
            get
            {
                return _purchaseOrderID;
            }
            set
            {
                // Assigning the value the property already holds does nothing, so it neither
                // raises PropertyChanged nor marks the entity Modified.
                if (_purchaseOrderID != value)
                {
                    // The key may change only while tracking is off or the entity is still Added.
                    // For example, a tracked Unchanged header whose ID is set from 10 to 11
                    // throws, and its ID stays 10.
                    if ((ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added))
                    {
                        throw new System.InvalidOperationException("The property \'PurchaseOrderID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _purchaseOrderID = value;
                    // Goes through OnPropertyChanged, so a tracked Unchanged header becomes
                    // Modified here.
                    OnPropertyChanged("PurchaseOrderID");
                }
            }
        }
        private int _purchaseOrderID;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte RevisionNumber
        {
            get
            {
                return _revisionNumber;
            }
            set
            {
                if (_revisionNumber != value)
                {
                    _revisionNumber = value;
                    OnPropertyChanged("RevisionNumber");
                }
            }
        }
        private byte _revisionNumber;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte Status
        {
            get
            {
                return _status;
            }
            set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged("Status");
                }
            }
        }
        private byte _status;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EmployeeID
        {
            get
            {
                return _employeeID;
            }
            set
            {
                if (_employeeID != value)
                {
                    // Records the old key under "EmployeeID" before the field is overwritten, so
                    // the tracker still has the value that was there first.
                    ChangeTracker.RecordOriginalValue("EmployeeID", _employeeID);
                    // A loaded Employee whose own ID differs from the new key is dropped so
                    // reference and key cannot disagree. This is skipped while deserializing so
                    // that restoring members one at a time does not throw away a reference already
                    // read.
                    if ((!IsDeserializing && (this.Employee != null && this.Employee.EmployeeID != value)))
                    {
                        // Goes through the Employee setter and FixupEmployee, which removes this
                        // header from the old employee's collection. Because Employee is now null,
                        // the fixup does not write EmployeeID back. For example, with Employee 5
                        // loaded, setting EmployeeID to 7 clears Employee and leaves the key at 7.
                        this.Employee = null;
                    }
                    _employeeID = value;
                    OnPropertyChanged("EmployeeID");
                }
            }
        }
        private int _employeeID;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int VendorID
        {
            get
            {
                return _vendorID;
            }
            set
            {
                if (_vendorID != value)
                {
                    // Same pattern as EmployeeID: record the old key, then drop a Vendor whose
                    // VendorID no longer matches.
                    ChangeTracker.RecordOriginalValue("VendorID", _vendorID);
                    if ((!IsDeserializing && (this.Vendor != null && this.Vendor.VendorID != value)))
                    {
                        this.Vendor = null;
                    }
                    _vendorID = value;
                    OnPropertyChanged("VendorID");
                }
            }
        }
        private int _vendorID;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ShipMethodID
        {
            get
            {
                return _shipMethodID;
            }
            set
            {
                if (_shipMethodID != value)
                {
                    // Same pattern as EmployeeID, applied to the ShipMethod reference and its key.
                    ChangeTracker.RecordOriginalValue("ShipMethodID", _shipMethodID);
                    if ((!IsDeserializing && (this.ShipMethod != null && this.ShipMethod.ShipMethodID != value)))
                    {
                        this.ShipMethod = null;
                    }
                    _shipMethodID = value;
                    OnPropertyChanged("ShipMethodID");
                }
            }
        }
        private int _shipMethodID;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime OrderDate
        {
            get
            {
                return _orderDate;
            }
            set
            {
                if (_orderDate != value)
                {
                    _orderDate = value;
                    OnPropertyChanged("OrderDate");
                }
            }
        }
        private System.DateTime _orderDate;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ShipDate
        {
            get
            {
                return _shipDate;
            }
            set
            {
                // Lifted nullable comparison: null to null raises nothing, and null to a date or a
                // date to null counts as a change.
                if (_shipDate != value)
                {
                    _shipDate = value;
                    OnPropertyChanged("ShipDate");
                }
            }
        }
        private System.Nullable<System.DateTime> _shipDate;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal SubTotal
        {
            get
            {
                return _subTotal;
            }
            set
            {
                if (_subTotal != value)
                {
                    _subTotal = value;
                    OnPropertyChanged("SubTotal");
                }
            }
        }
        private decimal _subTotal;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TaxAmt
        {
            get
            {
                return _taxAmt;
            }
            set
            {
                if (_taxAmt != value)
                {
                    _taxAmt = value;
                    OnPropertyChanged("TaxAmt");
                }
            }
        }
        private decimal _taxAmt;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Freight
        {
            get
            {
                return _freight;
            }
            set
            {
                if (_freight != value)
                {
                    _freight = value;
                    OnPropertyChanged("Freight");
                }
            }
        }
        private decimal _freight;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal TotalDue
        {
            get
            {
                return _totalDue;
            }
            set
            {
                // The setter stores whatever it is given; nothing in this class derives TotalDue
                // from SubTotal, TaxAmt or Freight.
                if (_totalDue != value)
                {
                    _totalDue = value;
                    OnPropertyChanged("TotalDue");
                }
            }
        }
        private decimal _totalDue;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ModifiedDate
        {
            get
            {
                return _modifiedDate;
            }
            set
            {
                if (_modifiedDate != value)
                {
                    _modifiedDate = value;
                    OnPropertyChanged("ModifiedDate");
                }
            }
        }
        private System.DateTime _modifiedDate;

        #endregion

        #region Navigation Properties

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Employee Employee
        {
            get
            {
                return _employee;
            }
            set
            {
                // References are compared by identity, so a different object with the same
                // EmployeeID still counts as a change.
                if (!ReferenceEquals(_employee, value))
                {
                    var previousValue = _employee;
                    _employee = value;
                    // Runs after the field is assigned, so inside the fixup Employee already
                    // returns the new value and previousValue holds the old one.
                    FixupEmployee(previousValue);                    
                    // Raises PropertyChanged without touching the tracker state; the change is
                    // recorded through the fixup's OriginalValues handling instead.
                    OnNavigationPropertyChanged("Employee");
                }
            }
        }
        private Employee _employee;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackableCollection<PurchaseOrderDetail> PurchaseOrderDetails
        {
            get
            {
                // The collection is created lazily and hooked to FixupPurchaseOrderDetails at
                // once, so the getter never returns null and every later Add or Remove runs the
                // fixup.
                if (_purchaseOrderDetails == null)
                {
                    _purchaseOrderDetails = new TrackableCollection<PurchaseOrderDetail>();
                    _purchaseOrderDetails.CollectionChanged += FixupPurchaseOrderDetails;
                }
                return _purchaseOrderDetails;
            }
            set
            {
                if (!ReferenceEquals(_purchaseOrderDetails, value))
                {
                    // Swapping the whole collection is allowed only while tracking is off; tracked
                    // code must edit the existing collection instead.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new System.InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_purchaseOrderDetails != null)
                    {
                        // Unhooks the old collection and its items so they no longer react to this
                        // header's collection or state changes.
                        _purchaseOrderDetails.CollectionChanged -= FixupPurchaseOrderDetails;
                        foreach (var purchaseOrderDetail in _purchaseOrderDetails)
                        {
                            ChangeTracker.ObjectStateChanging -= purchaseOrderDetail.HandleCascadeDelete;
                        }
                    }
                    _purchaseOrderDetails = value;
                    if (_purchaseOrderDetails != null)
                    {
                        _purchaseOrderDetails.CollectionChanged += FixupPurchaseOrderDetails;
                        foreach (var purchaseOrderDetail in _purchaseOrderDetails)
                        {
                            // Each detail in the new collection is subscribed to this header's
                            // ObjectStateChanging. Assigning a collection does not raise
                            // CollectionChanged, so these items are not given this header as their
                            // PurchaseOrderHeader here.
                            ChangeTracker.ObjectStateChanging += purchaseOrderDetail.HandleCascadeDelete;
                        }
                    }
                    OnNavigationPropertyChanged("PurchaseOrderDetails");
                }
            }
        }
        private TrackableCollection<PurchaseOrderDetail> _purchaseOrderDetails;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ShipMethod ShipMethod
        {
            get
            {
                return _shipMethod;
            }
            set
            {
                if (!ReferenceEquals(_shipMethod, value))
                {
                    var previousValue = _shipMethod;
                    _shipMethod = value;
                    FixupShipMethod(previousValue);                    
                    OnNavigationPropertyChanged("ShipMethod");
                }
            }
        }
        private ShipMethod _shipMethod;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Vendor Vendor
        {
            get
            {
                return _vendor;
            }
            set
            {
                if (!ReferenceEquals(_vendor, value))
                {
                    var previousValue = _vendor;
                    _vendor = value;
                    FixupVendor(previousValue);                    
                    OnNavigationPropertyChanged("Vendor");
                }
            }
        }
        private Vendor _vendor;

        #endregion

        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept as they are, and any other state becomes Modified. For
            // example, changing Freight on an Added header leaves it Added.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Used for references and the details collection; unlike OnPropertyChanged it never
        /// changes the tracker state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// An explicit interface implementation that forwards to the private event, so subscribers
        /// must reach it through INotifyPropertyChanged.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
    
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and hooked to HandleObjectStateChanging, so the getter
                // never returns null and a new tracker already cascades deletes.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Unsubscribes from the replaced tracker so its later state changes cannot clear
                // this header's references. After setting null, the next get creates a new
                // tracker.
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Only a move to Deleted matters; the header then detaches from every related entity
            // and detail.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }
    
        protected bool IsDeserializing { get; private set; }
    
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // Set before the serializer restores any member, so setters and fixups skip
            // relationship work while the graph is half built.
            IsDeserializing = true;
        }
        
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking begins only after the whole object has been read, so restoring the members
            // does not itself record changes.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Each assignment goes through its setter, so the fixups detach this header from the
        /// related collections. The details are emptied in place because replacing that collection
        /// throws while tracking is on.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Employee = null;
            this.PurchaseOrderDetails.Clear();
            this.ShipMethod = null;
            this.Vendor = null;
        }
        
        #endregion

        private void FixupEmployee(Employee previousValue)
        {
            // During deserialization both ends are restored from the stream, so no fixup is
            // needed.
            if (IsDeserializing)
            {
                return;
            }
    
            // Removes this header from the employee it used to belong to.
            if (previousValue != null && previousValue.PurchaseOrderHeaders.Contains(this))
            {
                previousValue.PurchaseOrderHeaders.Remove(this);
            }
    
            if (Employee != null)
            {
                // The Contains check stops the header from appearing twice when the employee's
                // collection already holds it.
                if (!Employee.PurchaseOrderHeaders.Contains(this))
                {
                    Employee.PurchaseOrderHeaders.Add(this);
                }
                // Copies the key through the EmployeeID setter, which records the old key. Since
                // the IDs now match, that setter keeps the reference.
                EmployeeID = Employee.EmployeeID;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the new reference equals the recorded original, the change has been undone
                // and the entry is removed. Otherwise the previous reference is recorded. For
                // example, changing A to B records A, and changing back to A removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Employee") && ChangeTracker.OriginalValues["Employee"] == Employee)
                {
                    ChangeTracker.OriginalValues.Remove("Employee");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Employee", previousValue);
                }
                // A newly attached employee starts tracking too, so its own later edits are
                // recorded.
                if (Employee != null && !Employee.ChangeTracker.ChangeTrackingEnabled)
                {
                    Employee.StartTracking();
                }
            }
        }

        private void FixupShipMethod(ShipMethod previousValue)
        {
            // Same steps as FixupEmployee, applied to ShipMethod and ShipMethodID.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PurchaseOrderHeaders.Contains(this))
            {
                previousValue.PurchaseOrderHeaders.Remove(this);
            }
    
            if (ShipMethod != null)
            {
                if (!ShipMethod.PurchaseOrderHeaders.Contains(this))
                {
                    ShipMethod.PurchaseOrderHeaders.Add(this);
                }
                ShipMethodID = ShipMethod.ShipMethodID;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("ShipMethod") && ChangeTracker.OriginalValues["ShipMethod"] == ShipMethod)
                {
                    ChangeTracker.OriginalValues.Remove("ShipMethod");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("ShipMethod", previousValue);
                }
                if (ShipMethod != null && !ShipMethod.ChangeTracker.ChangeTrackingEnabled)
                {
                    ShipMethod.StartTracking();
                }
            }
        }

        private void FixupVendor(Vendor previousValue)
        {
            // Same steps as FixupEmployee, applied to Vendor and VendorID.
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PurchaseOrderHeaders.Contains(this))
            {
                previousValue.PurchaseOrderHeaders.Remove(this);
            }
    
            if (Vendor != null)
            {
                if (!Vendor.PurchaseOrderHeaders.Contains(this))
                {
                    Vendor.PurchaseOrderHeaders.Add(this);
                }
                VendorID = Vendor.VendorID;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Vendor") && ChangeTracker.OriginalValues["Vendor"] == Vendor)
                {
                    ChangeTracker.OriginalValues.Remove("Vendor");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Vendor", previousValue);
                }
                if (Vendor != null && !Vendor.ChangeTracker.ChangeTrackingEnabled)
                {
                    Vendor.StartTracking();
                }
            }
        }

        private void FixupPurchaseOrderDetails(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
            
            // A Replace event carries both NewItems and OldItems, so both blocks can run for a
            // single change.
            if (e.NewItems != null)
            {
                foreach (PurchaseOrderDetail item in e.NewItems)
                {
                    // Sets the detail's back-reference, so adding a detail here is enough to link
                    // both sides.
                    item.PurchaseOrderHeader = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        // Only while tracking is on is the addition recorded, after the detail
                        // itself has started tracking.
                        ChangeTracker.RecordAdditionToCollectionProperties("PurchaseOrderDetails", item);
                    }
                    // Subscribed whether or not tracking is on, so the detail always hears this
                    // header's state changes while it is in the collection.
                    ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            
            if (e.OldItems != null)
            {
                foreach (PurchaseOrderDetail item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here; a detail already
                    // moved to another header keeps that header.
                    if (ReferenceEquals(item.PurchaseOrderHeader, this))
                    {
                        item.PurchaseOrderHeader = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PurchaseOrderDetails", item);
                        // A removed detail that is still Added stays as it is, and any other
                        // detail is marked deleted. Removing a tracked detail from the collection
                        // therefore deletes it rather than only detaching it.
                        if (item.ChangeTracker.State != ObjectState.Added)
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    // Stops the removed detail from hearing this header's state changes.
                    ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    }
}
