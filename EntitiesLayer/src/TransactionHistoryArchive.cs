/*
 * Holds one archived inventory transaction as a serializable entity that tracks its own changes.
 * Every scalar setter funnels into OnPropertyChanged, which moves the shared ObjectChangeTracker
 * to Modified and then raises PropertyChanged. The tracker is created on first access and is wired
 * to HandleObjectStateChanging, so a move to Deleted runs ClearNavigationProperties. Serializer
 * callbacks bracket deserialization with IsDeserializing and turn tracking on at the end. From
 * then on the TransactionID key can only change while the entity is in the Added state.
 */
namespace EntitiesLayer {
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so an instance
    /// reached twice in a graph is written once and comes back as one shared object.
    /// </summary>
    [DataContractAttribute(IsReference=true)]
    public class TransactionHistoryArchive : IObjectWithChangeTracker, INotifyPropertyChanged {
        
        /// <summary>
        /// Backing fields for the data-member properties; each setter writes its field only when
        /// the new value differs, so assigning an equal value raises no event and leaves the
        /// tracker state alone.
        /// </summary>
        private int _transactionID;
        private int _productID;
        private int _referenceOrderID;
        private int _referenceOrderLineID;
        private System.DateTime _transactionDate;
        private string _transactionType;
        private int _quantity;
        private decimal _actualCost;
        private System.DateTime _modifiedDate;
        /// <summary>
        /// Stays null until the ChangeTracker getter creates it or a caller assigns one.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        
        [DataMemberAttribute()]
        public int TransactionID {
            get {
                return this._transactionID;
            }
            set {
                if ((this._transactionID != value)) {
                    // Once tracking is on, the key is frozen unless the entity is Added: a tracked
                    // Unchanged entity given a new TransactionID throws, while an Added or
                    // untracked one accepts it.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added))) {
                        throw new System.InvalidOperationException("The property \'TransactionID\' is part of the object\'s key and cannot be changed." +
                                " Changes to key properties can only be made when the object is not being trac" +
                                "ked or is in the Added state.");
                    }
                    this._transactionID = value;
                    this.OnPropertyChanged("TransactionID");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int ProductID {
            get {
                return this._productID;
            }
            set {
                if ((this._productID != value)) {
                    this._productID = value;
                    this.OnPropertyChanged("ProductID");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int ReferenceOrderID {
            get {
                return this._referenceOrderID;
            }
            set {
                if ((this._referenceOrderID != value)) {
                    this._referenceOrderID = value;
                    this.OnPropertyChanged("ReferenceOrderID");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int ReferenceOrderLineID {
            get {
                return this._referenceOrderLineID;
            }
            set {
                if ((this._referenceOrderLineID != value)) {
                    this._referenceOrderLineID = value;
                    this.OnPropertyChanged("ReferenceOrderLineID");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime TransactionDate {
            get {
                return this._transactionDate;
            }
            set {
                if ((this._transactionDate != value)) {
                    this._transactionDate = value;
                    this.OnPropertyChanged("TransactionDate");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string TransactionType {
            get {
                return this._transactionType;
            }
            set {
                // For strings != compares contents, so assigning an equal string held in a
                // different instance is a no-op.
                if ((this._transactionType != value)) {
                    this._transactionType = value;
                    this.OnPropertyChanged("TransactionType");
                }
            }
        }
        
        [DataMemberAttribute()]
        public int Quantity {
            get {
                return this._quantity;
            }
            set {
                if ((this._quantity != value)) {
                    this._quantity = value;
                    this.OnPropertyChanged("Quantity");
                }
            }
        }
        
        [DataMemberAttribute()]
        public decimal ActualCost {
            get {
                return this._actualCost;
            }
            set {
                if ((this._actualCost != value)) {
                    this._actualCost = value;
                    this.OnPropertyChanged("ActualCost");
                }
            }
        }
        
        [DataMemberAttribute()]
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
        
        protected virtual void OnPropertyChanged(string propertyName) {
            // Reading ChangeTracker here creates a tracker if none exists. Unchanged moves to
            // Modified, while Added and Deleted keep their state so that a new row is still
            // inserted and a deleted row is still removed.
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted))) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised after the state update, so handlers already see Modified.
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged without touching the tracker state, unlike OnPropertyChanged.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Explicit implementation: handlers can be attached only through an INotifyPropertyChanged
        /// reference, and they are stored in the private _propertyChanged event.
        /// </summary>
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
        
        [DataMemberAttribute()]
        public ObjectChangeTracker ChangeTracker {
            get {
                // Lazy creation subscribes the handler at once, so every tracker this entity uses
                // reports state changes to HandleObjectStateChanging.
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set {
                // Unhooks the outgoing tracker so it no longer drives this entity. Assigning null
                // is allowed, and the next read then builds a fresh tracker.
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
            // Only a transition to Deleted triggers clearing; other state changes are ignored.
            if ((e.NewState == ObjectState.Deleted)) {
                this.ClearNavigationProperties();
            }
        }
        #endregion

        #region Deserialization Handling
        
        /// <summary>
        /// True only between the serializer's OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        protected bool IsDeserializing {
            get;
            private set;
        }
        
        [OnDeserializingAttribute()]
        public void OnDeserializingMethod(StreamingContext context) {
            this.IsDeserializing = true;
        }
        
        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context) {
            this.IsDeserializing = false;
            // Tracking starts once the object is fully read, so the field values set during
            // deserialization do not mark it Modified.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        #region Navigation Property Helpers
        
        /// <summary>
        /// Called when the entity moves to Deleted. It is empty because this type holds no
        /// related-entity collections, but subclasses can override it.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
        }
        #endregion
    }
}
