/*
 * Keeps a product entity and its four relationships consistent on both ends while a change tracker
 * records what changed. Each reference setter stores the new value and then calls a Fixup method.
 * That method moves this product from the old UnitMeasure's collection to the new one's and
 * records the original reference. The two collection properties pass every CollectionChanged event
 * to a handler that sets or clears the back-reference on each BillOfMaterial. All of this shares
 * one lazily created ObjectChangeTracker, and a change to Deleted clears every relationship.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A product: the component of the BillOfMaterials lines and the assembly of the
    /// BillOfMaterials1 lines, measured in UnitMeasure and UnitMeasure1.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(BillOfMaterial))]
    [KnownType(typeof(UnitMeasure))]
    public class Product : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        
        /// <summary>
        /// Part of the object's key, so the setter limits changes once tracking is on.
        /// </summary>
        private int _productID;
        [DataMember()]
        public int ProductID
        {
            get
            {
                return this._productID;
            }
            set
            {
                // The equality test comes first, so assigning the current value never throws.
                // Example: with tracking on and state Unchanged, 5 to 5 does nothing and 5 to 6
                // throws; with tracking off or in state Added, 5 to 6 succeeds.
                if (this._productID != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'ProductID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._productID = value;
                    // Unlike the navigation setters, this goes through OnPropertyChanged, so a key
                    // change also marks the object Modified.
                    this.OnPropertyChanged("ProductID");
                }
            }
        }
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// The UnitMeasure whose Products collection holds this product; UnitMeasure1 below does
        /// the same through Products1.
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
                    // The old value is captured before the field is overwritten, because the fixup
                    // reads the new value from the property and needs the old one to detach from.
                    UnitMeasure previousValue = this._unitMeasure;
                    this._unitMeasure = value;
                    // The fixup runs before the notification, so listeners already see both sides
                    // updated.
                    this.FixupUnitMeasure(previousValue);
                    this.OnNavigationPropertyChanged("UnitMeasure");
                }
            }
        }
        
        private UnitMeasure _unitMeasure1;
        [DataMember()]
        public UnitMeasure UnitMeasure1
        {
            get
            {
                return this._unitMeasure1;
            }
            set
            {
                if ((object.ReferenceEquals(this._unitMeasure1, value) == false))
                {
                    UnitMeasure previousValue = this._unitMeasure1;
                    this._unitMeasure1 = value;
                    this.FixupUnitMeasure1(previousValue);
                    this.OnNavigationPropertyChanged("UnitMeasure1");
                }
            }
        }
        
        /// <summary>
        /// The getter creates an empty collection on first read and attaches FixupBillOfMaterials,
        /// so reading never returns null.
        /// </summary>
        private TrackableCollection<BillOfMaterial> _billOfMaterials;
        [DataMember()]
        public TrackableCollection<BillOfMaterial> BillOfMaterials
        {
            get
            {
                if ((this._billOfMaterials == null))
                {
                    this._billOfMaterials = new TrackableCollection<BillOfMaterial>();
                    this._billOfMaterials.CollectionChanged += FixupBillOfMaterials;
                }
                return this._billOfMaterials;
            }
            set
            {
                if ((object.ReferenceEquals(this._billOfMaterials, value) == false))
                {
                    // With tracking on, the collection can only be changed in place, where each
                    // Add and Remove passes through FixupBillOfMaterials.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler moves from the old collection to the new one. Items already in
                    // an assigned collection get no fixup; only its later CollectionChanged events
                    // reach the handler.
                    if ((this._billOfMaterials != null))
                    {
                        this._billOfMaterials.CollectionChanged -= FixupBillOfMaterials;
                    }
                    this._billOfMaterials = value;
                    if ((this._billOfMaterials != null))
                    {
                        this._billOfMaterials.CollectionChanged += FixupBillOfMaterials;
                    }
                    this.OnNavigationPropertyChanged("BillOfMaterials");
                }
            }
        }
        
        /// <summary>
        /// Same pattern as BillOfMaterials, for lines whose Product1 is this product.
        /// </summary>
        private TrackableCollection<BillOfMaterial> _billOfMaterials1;
        [DataMember()]
        public TrackableCollection<BillOfMaterial> BillOfMaterials1
        {
            get
            {
                if ((this._billOfMaterials1 == null))
                {
                    this._billOfMaterials1 = new TrackableCollection<BillOfMaterial>();
                    this._billOfMaterials1.CollectionChanged += FixupBillOfMaterials1;
                }
                return this._billOfMaterials1;
            }
            set
            {
                if ((object.ReferenceEquals(this._billOfMaterials1, value) == false))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._billOfMaterials1 != null))
                    {
                        this._billOfMaterials1.CollectionChanged -= FixupBillOfMaterials1;
                    }
                    this._billOfMaterials1 = value;
                    if ((this._billOfMaterials1 != null))
                    {
                        this._billOfMaterials1.CollectionChanged += FixupBillOfMaterials1;
                    }
                    this.OnNavigationPropertyChanged("BillOfMaterials1");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        /// <summary>
        /// For scalar properties, any state other than Added or Deleted becomes Modified, so those
        /// two states are never overwritten here.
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
        
        /// <summary>
        /// Navigation changes only notify; they are recorded through original values and collection
        /// records rather than through the object state.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// The event is exposed only through an INotifyPropertyChanged reference; its handlers live
        /// on the private _propertyChanged event that both notify methods raise.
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
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            // The deletion handler follows the tracker when it is replaced; after a null
            // assignment the next get creates a fresh tracker.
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
        /// A change to Deleted clears every relationship through the setters and collections, which
        /// also detaches this product from the other side.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// Set only between the two serialization callbacks; every fixup returns at once while it
        /// is true, so the serializer can fill members without altering back-references or
        /// recording changes.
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
            // From here on, collection setters throw and key changes need the Added state.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // Reading the collection properties creates them if they are null; clearing and
            // nulling go through the normal paths, so their fixups run as for ordinary edits.
            this.BillOfMaterials.Clear();
            this.BillOfMaterials1.Clear();
            this.UnitMeasure = null;
            this.UnitMeasure1 = null;
        }
        #endregion
        #region Association Fixup
        
        /// <summary>
        /// The Contains checks stop duplicates. If adding on the other side sets UnitMeasure back
        /// to this same object, the ReferenceEquals test in the setter ends the loop.
        /// </summary>
        private void FixupUnitMeasure(UnitMeasure previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.Products.Contains(this))
                {
                    previousValue.Products.Remove(this);
                }
            }
            if ((this.UnitMeasure != null))
            {
                if ((this.UnitMeasure.Products.Contains(this) == false))
                {
                    this.UnitMeasure.Products.Add(this);
                }
            }
            // Example: with tracking on, changing A to B records A as the original. If the stored
            // original is A and the property returns to A, the entry is removed instead.
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnitMeasure")
                            && (ChangeTracker.OriginalValues["UnitMeasure"] == this.UnitMeasure))
                {
                    ChangeTracker.OriginalValues.Remove("UnitMeasure");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnitMeasure", previousValue);
                }
                // A newly attached UnitMeasure is put under tracking as well.
                if (((this.UnitMeasure != null) 
                            && (this.UnitMeasure.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.UnitMeasure.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Same steps as FixupUnitMeasure, against Products1 and the UnitMeasure1 key.
        /// </summary>
        private void FixupUnitMeasure1(UnitMeasure previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.Products1.Contains(this))
                {
                    previousValue.Products1.Remove(this);
                }
            }
            if ((this.UnitMeasure1 != null))
            {
                if ((this.UnitMeasure1.Products1.Contains(this) == false))
                {
                    this.UnitMeasure1.Products1.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("UnitMeasure1")
                            && (ChangeTracker.OriginalValues["UnitMeasure1"] == this.UnitMeasure1))
                {
                    ChangeTracker.OriginalValues.Remove("UnitMeasure1");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("UnitMeasure1", previousValue);
                }
                if (((this.UnitMeasure1 != null) 
                            && (this.UnitMeasure1.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.UnitMeasure1.StartTracking();
                }
            }
        }
        
        /// <summary>
        /// Added lines get this product as their Product and, with tracking on, are started and
        /// recorded as additions; removed lines are recorded as removals.
        /// </summary>
        private void FixupBillOfMaterials(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (BillOfMaterial item in e.NewItems)
                {
                    item.Product = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("BillOfMaterials", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (BillOfMaterial item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so a line
                    // already moved to another product keeps its new Product.
                    if (ReferenceEquals(item.Product, this))
                    {
                        item.Product = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("BillOfMaterials", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Mirror of FixupBillOfMaterials that sets and clears Product1 and records under the
        /// BillOfMaterials1 name.
        /// </summary>
        private void FixupBillOfMaterials1(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (BillOfMaterial item in e.NewItems)
                {
                    item.Product1 = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("BillOfMaterials1", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (BillOfMaterial item in e.OldItems)
                {
                    if (ReferenceEquals(item.Product1, this))
                    {
                        item.Product1 = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("BillOfMaterials1", item);
                    }
                }
            }
        }
        #endregion
    }
}
