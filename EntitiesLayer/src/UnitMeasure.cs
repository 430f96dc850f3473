/*
 * Represents a unit of measure as a self-tracking entity that holds four collections of related
 * entities: bills of materials, two separate product relationships and product vendors. Scalar
 * setters go through OnPropertyChanged to mark the tracker Modified. Each collection is created
 * lazily with a fixup handler that keeps the back-reference on each added or removed item pointing
 * at this unit. While tracking is on, the same handler records the additions and removals in the
 * ObjectChangeTracker. Deserialization suspends the fixups and enables tracking when it finishes.
 * A move to Deleted empties all four collections.
 */
namespace EntitiesLayer {
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Collections.Specialized;

    /// <summary>
    /// The KnownType entries let the serializer accept Product, ProductVendor and BillOfMaterial
    /// instances inside the collections; IsReference keeps shared instances shared.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    [KnownType(typeof(Product))]
    [KnownType(typeof(ProductVendor))]
    [KnownType(typeof(BillOfMaterial))]
    public class UnitMeasure : IObjectWithChangeTracker, INotifyPropertyChanged {
        
        private string _unitMeasureCode;
        private string _name;
        private System.DateTime _modifiedDate;
        /// <summary>
        /// Each collection field is paired with its own Fixup handler, which is attached whenever
        /// the field holds a collection.
        /// </summary>
        private TrackableCollection<BillOfMaterial> _billOfMaterials;
        private TrackableCollection<Product> _products;
        /// <summary>
        /// A second Product relationship; its fixup sets Product.UnitMeasure1 rather than
        /// Product.UnitMeasure.
        /// </summary>
        private TrackableCollection<Product> _products1;
        private TrackableCollection<ProductVendor> _productVendors;
        private ObjectChangeTracker _changeTracker;

        [DataMember()]
        public string UnitMeasureCode {
            get {
                return this._unitMeasureCode;
            }
            set {
                if ((this._unitMeasureCode != value)) {
                    // The key is frozen while tracking is on, unless the unit is Added; for
                    // example, renaming the code of a tracked Unchanged unit throws
                    // InvalidOperationException.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'UnitMeasureCode\' is part of the object\'s key and cannot be changed." +
                                " Changes to key properties can only be made when the object is not being trac" +
                                "ked or is in the Added state.");
                    }
                    this._unitMeasureCode = value;
                    this.OnPropertyChanged("UnitMeasureCode");
                }
            }
        }
        
        [DataMember()]
        public string Name {
            get {
                return this._name;
            }
            set {
                if ((this._name != value)) {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        
        [DataMember()]
        public System.DateTime ModifiedDate {
            get {
                return this._modifiedDate;
            }
            set {
                if ((this._modifiedDate != value)) {
                    this._modifiedDate = value;
                    this.OnPropertyChanged("ModifiedDate");
                }
            }
        }
        
        [DataMember()]
        public TrackableCollection<BillOfMaterial> BillOfMaterials {
            get {
                // The first read creates an empty collection and attaches the fixup, so callers
                // never receive null here.
                if ((this._billOfMaterials == null)) {
                    this._billOfMaterials = new TrackableCollection<BillOfMaterial>();
                    this._billOfMaterials.CollectionChanged += FixupBillOfMaterials;
                }
                return this._billOfMaterials;
            }
            set {
                if ((this._billOfMaterials != value)) {
                    // Whole collections can be swapped only while tracking is off, such as during
                    // deserialization or before StartTracking. Afterwards, callers must add and
                    // remove items so that each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The handler is moved from the old collection to the new one so that only the
                    // current collection drives fixups. A null value is accepted, and the next
                    // read then creates a new empty collection.
                    if ((this._billOfMaterials != null)) {
                        this._billOfMaterials.CollectionChanged -= FixupBillOfMaterials;
                    }
                    this._billOfMaterials = value;
                    if ((this._billOfMaterials != null)) {
                        this._billOfMaterials.CollectionChanged += FixupBillOfMaterials;
                    }
                    // Replacing a collection raises PropertyChanged but leaves the tracker state
                    // as it is.
                    this.OnNavigationPropertyChanged("BillOfMaterials");
                }
            }
        }
        
        [DataMember()]
        public TrackableCollection<Product> Products {
            get {
                if ((this._products == null)) {
                    this._products = new TrackableCollection<Product>();
                    this._products.CollectionChanged += FixupProducts;
                }
                return this._products;
            }
            set {
                if ((this._products != value)) {
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._products != null)) {
                        this._products.CollectionChanged -= FixupProducts;
                    }
                    this._products = value;
                    if ((this._products != null)) {
                        this._products.CollectionChanged += FixupProducts;
                    }
                    this.OnNavigationPropertyChanged("Products");
                }
            }
        }
        
        [DataMember()]
        public TrackableCollection<Product> Products1 {
            get {
                if ((this._products1 == null)) {
                    this._products1 = new TrackableCollection<Product>();
                    this._products1.CollectionChanged += FixupProducts1;
                }
                return this._products1;
            }
            set {
                if ((this._products1 != value)) {
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._products1 != null)) {
                        this._products1.CollectionChanged -= FixupProducts1;
                    }
                    this._products1 = value;
                    if ((this._products1 != null)) {
                        this._products1.CollectionChanged += FixupProducts1;
                    }
                    this.OnNavigationPropertyChanged("Products1");
                }
            }
        }
        
        [DataMember()]
        public TrackableCollection<ProductVendor> ProductVendors {
            get {
                if ((this._productVendors == null)) {
                    this._productVendors = new TrackableCollection<ProductVendor>();
                    this._productVendors.CollectionChanged += FixupProductVendors;
                }
                return this._productVendors;
            }
            set {
                if ((this._productVendors != value)) {
                    if (ChangeTracker.ChangeTrackingEnabled) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._productVendors != null)) {
                        this._productVendors.CollectionChanged -= FixupProductVendors;
                    }
                    this._productVendors = value;
                    if ((this._productVendors != null)) {
                        this._productVendors.CollectionChanged += FixupProductVendors;
                    }
                    this.OnNavigationPropertyChanged("ProductVendors");
                }
            }
        }
        
        /// <summary>
        /// A scalar change marks an Unchanged unit Modified but leaves Added and Deleted alone,
        /// then notifies listeners.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted))) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }
        
        private event PropertyChangedEventHandler _propertyChanged;
        
        #region ChangeTracking
        
        /// <summary>
        /// The getter creates the tracker lazily and the setter rewires the state-change handler,
        /// in the same way as the collection properties.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set {
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            // Deleting the unit triggers ClearNavigationProperties, so it no longer holds its
            // related entities.
            if ((e.NewState == ObjectState.Deleted)) {
                this.ClearNavigationProperties();
            }
        }
        
        #endregion

        #region Deserialization Handling
        
        protected bool IsDeserializing { get; private set; }
        
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context) {
            this.IsDeserializing = true;
        }
        
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context) {
            // Clearing the flag before enabling tracking lets later collection changes run the
            // full fixup and be recorded.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Navigation Property Helpers
        
        /// <summary>
        /// Reading each property first creates any missing collection, so Clear is never called on
        /// null.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            this.BillOfMaterials.Clear();
            this.Products.Clear();
            this.Products1.Clear();
            this.ProductVendors.Clear();
        }
        
        private void FixupBillOfMaterials(object sender, NotifyCollectionChangedEventArgs e) {
            // While deserializing, the serializer fills the collections and the back-references
            // itself, so the fixup does nothing.
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (BillOfMaterial item in e.NewItems) {
                    // Adding an item points its reference at this unit; for example, adding a
                    // BillOfMaterial sets that BillOfMaterial's UnitMeasure to this unit.
                    item.UnitMeasure = this;
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        // An added item that is not yet tracked starts tracking first, so its own
                        // later edits are recorded as well.
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        // The addition is recorded under the collection's property name only when
                        // this unit is tracking.
                        this.ChangeTracker.RecordAdditionToCollectionProperties("BillOfMaterials", item);
                    }
                }
            }
            if ((e.OldItems != null)) {
                foreach (BillOfMaterial item in e.OldItems) {
                    // The back-reference is cleared only if it still points here, so an item that
                    // was already moved to another unit keeps its new link.
                    if (ReferenceEquals(item.UnitMeasure, this)) {
                        item.UnitMeasure = null;
                    }
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        // The removal is recorded only while tracking is enabled; untracked
                        // removals leave no entry.
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("BillOfMaterials", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern as the bill-of-materials fixup, applied to Product.UnitMeasure and recorded
        /// under "Products".
        /// </summary>
        private void FixupProducts(object sender, NotifyCollectionChangedEventArgs e) {
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (Product item in e.NewItems) {
                    item.UnitMeasure = this;
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        this.ChangeTracker.RecordAdditionToCollectionProperties("Products", item);
                    }
                }
            }
            if ((e.OldItems != null)) {
                foreach (Product item in e.OldItems) {
                    if (ReferenceEquals(item.UnitMeasure, this)) {
                        item.UnitMeasure = null;
                    }
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("Products", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern for the second product link: it sets and clears Product.UnitMeasure1 and
        /// records under "Products1", so one product can be in both collections independently.
        /// </summary>
        private void FixupProducts1(object sender, NotifyCollectionChangedEventArgs e) {
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (Product item in e.NewItems) {
                    item.UnitMeasure1 = this;
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        this.ChangeTracker.RecordAdditionToCollectionProperties("Products1", item);
                    }
                }
            }
            if ((e.OldItems != null)) {
                foreach (Product item in e.OldItems) {
                    if (ReferenceEquals(item.UnitMeasure1, this)) {
                        item.UnitMeasure1 = null;
                    }
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("Products1", item);
                    }
                }
            }
        }
        
        /// <summary>
        /// Same pattern for vendors: it keeps ProductVendor.UnitMeasure in step and records changes
        /// under "ProductVendors".
        /// </summary>
        private void FixupProductVendors(object sender, NotifyCollectionChangedEventArgs e) {
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (ProductVendor item in e.NewItems) {
                    item.UnitMeasure = this;
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        this.ChangeTracker.RecordAdditionToCollectionProperties("ProductVendors", item);
                    }
                }
            }
            if ((e.OldItems != null)) {
                foreach (ProductVendor item in e.OldItems) {
                    if (ReferenceEquals(item.UnitMeasure, this)) {
                        item.UnitMeasure = null;
                    }
                    if (this.ChangeTracker.ChangeTrackingEnabled) {
                        this.ChangeTracker.RecordRemovalFromCollectionProperties("ProductVendors", item);
                    }
                }
            }
        }
        #endregion

    }
}
