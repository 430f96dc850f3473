/*
 * Models one bill-of-materials row that links a component product (Product and ComponentID), an
 * optional assembly product (Product1 and the nullable ProductAssemblyID) and a unit of measure
 * (UnitMeasure and UnitMeasureCode). Setting a navigation reference runs its Fixup method. The
 * Fixup method moves this row between the old and new related objects' collections, copies the
 * related key into the matching foreign-key property and records the previous reference in the
 * ChangeTracker. Setting a foreign key to a value that does not match the attached object drops
 * that reference instead. All of this is skipped while IsDeserializing is true, and a change to
 * Deleted clears every reference.
 */
namespace EntitiesLayer
{
    /// <summary>
    /// IsReference=true keeps object identity, so a row reached both directly and through a
    /// Product's BillOfMaterials collection is serialized once. KnownType registers Product and
    /// UnitMeasure with the serializer.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Product))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(UnitMeasure))]
    public class BillOfMaterial : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private int _billOfMaterialsID;
        private System.Nullable<int> _productAssemblyID;
        private int _componentID;
        private System.DateTime _startDate;
        private System.Nullable<System.DateTime> _endDate;
        private string _unitMeasureCode;
        private short _bOMLevel;
        private decimal _perAssemblyQty;
        private System.DateTime _modifiedDate;
        private EntitiesLayer.Product _product;
        private EntitiesLayer.Product _product1;
        private EntitiesLayer.UnitMeasure _unitMeasure;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BillOfMaterialsID
        {
            get
            {
                return this._billOfMaterialsID;
            }
            set
            {
                if ((this._billOfMaterialsID != value))
                {
                    // This is the same key guard as in the other entities: the change is allowed
                    // only when tracking is off or the row is Added.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new System.InvalidOperationException("The property \'BillOfMaterialsID\' is part of the object\'s key and cann" +
                                "ot be changed. Changes to key properties can only be made when the object is" +
                                " not being tracked or is in the Added state.");
                    }
                    this._billOfMaterialsID = value;
                    this.OnPropertyChanged("BillOfMaterialsID");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ProductAssemblyID
        {
            get
            {
                return this._productAssemblyID;
            }
            set
            {
                if ((this._productAssemblyID != value))
                {
                    // The old key is recorded before the related reference can be dropped and
                    // before the new value is stored.
                    this.ChangeTracker.RecordOriginalValue("ProductAssemblyID", this._productAssemblyID);
                    // While deserializing, keys and references are loaded as stored, so the
                    // mismatch check is skipped and a loaded Product1 is kept.
                    if ((this.IsDeserializing == false))
                    {
                        // For example, with _productAssemblyID 3 and Product1.ProductID 3, setting
                        // 5 sets Product1 to null. The fixup sets ProductAssemblyID to null
                        // through this same setter; then execution returns here, stores 5 and
                        // raises the event. The final key is 5 and no assembly product is
                        // attached.
                        if (((this.Product1 != null) 
                                    && (this.Product1.ProductID != value)))
                        {
                            this.Product1 = null;
                        }
                    }
                    this._productAssemblyID = value;
                    this.OnPropertyChanged("ProductAssemblyID");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ComponentID
        {
            get
            {
                return this._componentID;
            }
            set
            {
                if ((this._componentID != value))
                {
                    this.ChangeTracker.RecordOriginalValue("ComponentID", this._componentID);
                    if ((this.IsDeserializing == false))
                    {
                        // A non-matching ComponentID detaches Product. FixupProduct has no branch
                        // for a null Product, so the new ComponentID is kept.
                        if (((this.Product != null) 
                                    && (this.Product.ProductID != value)))
                        {
                            this.Product = null;
                        }
                    }
                    this._componentID = value;
                    this.OnPropertyChanged("ComponentID");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                if ((this._startDate != value))
                {
                    this._startDate = value;
                    this.OnPropertyChanged("StartDate");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                if ((this._endDate != value))
                {
                    this._endDate = value;
                    this.OnPropertyChanged("EndDate");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UnitMeasureCode
        {
            get
            {
                return this._unitMeasureCode;
            }
            set
            {
                if ((this._unitMeasureCode != value))
                {
                    this.ChangeTracker.RecordOriginalValue("UnitMeasureCode", this._unitMeasureCode);
                    if ((this.IsDeserializing == false))
                    {
                        // String != compares by value, so a code equal to
                        // UnitMeasure.UnitMeasureCode keeps the reference.
                        if (((this.UnitMeasure != null) 
                                    && (this.UnitMeasure.UnitMeasureCode != value)))
                        {
                            this.UnitMeasure = null;
                        }
                    }
                    this._unitMeasureCode = value;
                    this.OnPropertyChanged("UnitMeasureCode");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public short BOMLevel
        {
            get
            {
                return this._bOMLevel;
            }
            set
            {
                if ((this._bOMLevel != value))
                {
                    this._bOMLevel = value;
                    this.OnPropertyChanged("BOMLevel");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal PerAssemblyQty
        {
            get
            {
                return this._perAssemblyQty;
            }
            set
            {
                if ((this._perAssemblyQty != value))
                {
                    this._perAssemblyQty = value;
                    this.OnPropertyChanged("PerAssemblyQty");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if ((this._modifiedDate != value))
                {
                    this._modifiedDate = value;
                    this.OnPropertyChanged("ModifiedDate");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EntitiesLayer.Product Product
        {
            get
            {
                return this._product;
            }
            set
            {
                // Reference comparison, so assigning a different instance with the same ProductID
                // still counts as a change and runs the fixup.
                if ((object.ReferenceEquals(this._product, value) == false))
                {
                    EntitiesLayer.Product previousValue = this._product;
                    this._product = value;
                    // The fixup runs after the field is set because it reads this.Product as the
                    // new value and receives the old one as previousValue.
                    this.FixupProduct(previousValue);
                    // The navigation event does not touch State; if the fixup copied a different
                    // key, the foreign-key setter has already marked the row Modified.
                    this.OnNavigationPropertyChanged("Product");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EntitiesLayer.Product Product1
        {
            get
            {
                return this._product1;
            }
            set
            {
                if ((object.ReferenceEquals(this._product1, value) == false))
                {
                    EntitiesLayer.Product previousValue = this._product1;
                    this._product1 = value;
                    this.FixupProduct1(previousValue);
                    this.OnNavigationPropertyChanged("Product1");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public EntitiesLayer.UnitMeasure UnitMeasure
        {
            get
            {
                return this._unitMeasure;
            }
            set
            {
                if ((object.ReferenceEquals(this._unitMeasure, value) == false))
                {
                    EntitiesLayer.UnitMeasure previousValue = this._unitMeasure;
                    this._unitMeasure = value;
                    this.FixupUnitMeasure(previousValue);
                    this.OnNavigationPropertyChanged("UnitMeasure");
                }
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)))
            {
                // Unchanged or Modified becomes Modified; Added and Deleted are kept. The
                // foreign-key setters also reach this method when a fixup copies a new key.
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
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
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ObjectChangeTracker _changeTracker;
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        /// When the row moves to Deleted, it is detached from all three related objects through
        /// their fixups.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            this.IsDeserializing = true;
        }
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            this.IsDeserializing = false;
            // Tracking is enabled only after the whole graph is loaded, so the fixups ran with
            // IsDeserializing true and recorded nothing during the load.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Each null assignment runs its fixup, which removes this row from the old object's
        /// collection. Only Product1 also clears its key: ProductAssemblyID becomes null, while
        /// ComponentID and UnitMeasureCode keep their values.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            this.Product = null;
            this.Product1 = null;
            this.UnitMeasure = null;
        }
        private void FixupProduct(EntitiesLayer.Product previousValue)
        {
            // During a load, collections, keys and original values are left exactly as
            // deserialized.
            if (this.IsDeserializing)
            {
                return;
            }
            // The Contains checks keep a collection from holding this row twice and skip removals
            // that have nothing to remove.
            if (((previousValue != null) 
                        && previousValue.BillOfMaterials.Contains(this)))
            {
                previousValue.BillOfMaterials.Remove(this);
            }
            if ((this.Product != null))
            {
                if ((this.Product.BillOfMaterials.Contains(this) == false))
                {
                    this.Product.BillOfMaterials.Add(this);
                }
                // The key is copied from the new Product; since the two now match, the ComponentID
                // setter does not detach Product again.
                this.ComponentID = this.Product.ProductID;
            }
            if ((this.ChangeTracker.ChangeTrackingEnabled == true))
            {
                // Reverting a reference cancels its record. Changing Product from A to B stores A,
                // because no entry exists yet. Changing it back from B to A finds the stored A
                // equal to the current Product, so the entry is removed.
                if ((this.ChangeTracker.OriginalValues.ContainsKey("Product") 
                            && (((EntitiesLayer.Product)(this.ChangeTracker.OriginalValues["Product"])) == this.Product)))
                {
                    this.ChangeTracker.OriginalValues.Remove("Product");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("Product", previousValue);
                }
                // A newly attached Product whose tracking is off gets StartTracking called on it,
                // so tracking spreads to the related object.
                if (((this.Product != null) 
                            && (this.Product.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.Product.StartTracking();
                }
            }
        }
        private void FixupProduct1(EntitiesLayer.Product previousValue, bool skipKeys=false)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if (((previousValue != null) 
                        && previousValue.BillOfMaterials1.Contains(this)))
            {
                previousValue.BillOfMaterials1.Remove(this);
            }
            if ((this.Product1 != null))
            {
                if ((this.Product1.BillOfMaterials1.Contains(this) == false))
                {
                    this.Product1.BillOfMaterials1.Add(this);
                }
                // Wrapping ProductID in a Nullable lets it pass the nullable setter's comparison;
                // a matching value leaves Product1 attached.
                this.ProductAssemblyID = new System.Nullable<int>(this.Product1.ProductID);
            }
            else if ((skipKeys == false))
            {
                // Detaching the assembly product also clears its key unless skipKeys is true; this
                // is why ProductAssemblyID is nullable while ComponentID is not.
                this.ProductAssemblyID = default(System.Nullable<int>);
            }
            if ((this.ChangeTracker.ChangeTrackingEnabled == true))
            {
                // Same revert rule as for Product, applied to the Product1 entry.
                if ((this.ChangeTracker.OriginalValues.ContainsKey("Product1") 
                            && (((EntitiesLayer.Product)(this.ChangeTracker.OriginalValues["Product1"])) == this.Product1)))
                {
                    this.ChangeTracker.OriginalValues.Remove("Product1");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("Product1", previousValue);
                }
                if (((this.Product1 != null) 
                            && (this.Product1.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.Product1.StartTracking();
                }
            }
        }
        private void FixupUnitMeasure(EntitiesLayer.UnitMeasure previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if (((previousValue != null) 
                        && previousValue.BillOfMaterials.Contains(this)))
            {
                previousValue.BillOfMaterials.Remove(this);
            }
            if ((this.UnitMeasure != null))
            {
                if ((this.UnitMeasure.BillOfMaterials.Contains(this) == false))
                {
                    this.UnitMeasure.BillOfMaterials.Add(this);
                }
                // The code is copied only when a unit is attached; detaching leaves
                // UnitMeasureCode as it was.
                this.UnitMeasureCode = this.UnitMeasure.UnitMeasureCode;
            }
            if ((this.ChangeTracker.ChangeTrackingEnabled == true))
            {
                // A stored UnitMeasure equal to the current one means the change was undone, so
                // its record is dropped; otherwise the previous unit is recorded.
                if ((this.ChangeTracker.OriginalValues.ContainsKey("UnitMeasure") 
                            && (((EntitiesLayer.UnitMeasure)(this.ChangeTracker.OriginalValues["UnitMeasure"])) == this.UnitMeasure)))
                {
                    this.ChangeTracker.OriginalValues.Remove("UnitMeasure");
                }
                else
                {
                    this.ChangeTracker.RecordOriginalValue("UnitMeasure", previousValue);
                }
                if (((this.UnitMeasure != null) 
                            && (this.UnitMeasure.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    // Starts tracking on the attached UnitMeasure if it is not yet tracked, as for
                    // both product references.
                    this.UnitMeasure.StartTracking();
                }
            }
        }
    }
}
