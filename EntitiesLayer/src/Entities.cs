/*
 * Defines three serializable entity classes whose properties raise INotifyPropertyChanged and feed
 * a per-object ObjectChangeTracker. A scalar setter ignores a value equal to the current one;
 * otherwise it stores the value and calls OnPropertyChanged, which moves an object that is neither
 * Added nor Deleted to Modified before raising the event. Document and Department each own a
 * TrackableCollection of children, and a CollectionChanged handler keeps the collection contents
 * in step with three things: each child's back-reference, the tracker's recorded additions and
 * removals, and a cascade-delete subscription. Deserialization callbacks suppress that handler
 * while members are filled, then turn tracking on.
 */
namespace EntitiesLayer {
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Collections.Specialized;
    
    
    /// <summary>
    /// IsReference=true makes the data contract serializer keep object identity, so a Document
    /// reached from several ProductDocument items is written once and stays one shared instance
    /// after deserialization; KnownType lets ProductDocument items in ProductDocuments be read
    /// back.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(ProductDocument))]
    public class Document : IObjectWithChangeTracker, INotifyPropertyChanged {
        private int _documentID;
        private string _title;
        private string _fileName;
        private string _fileExtension;
        private string _revision;
        private int _changeNumber;
        private byte _status;
        private string _documentSummary;
        private byte[] _document1;
        private System.DateTime _modifiedDate;
        private TrackableCollection<ProductDocument> _productDocuments;
        [DataMember()]
        public int DocumentID {
            get {
                return this._documentID;
            }
            set {
                if ((this._documentID != value)) {
                    // Key values may change only while tracking is off or the object is still
                    // Added; for example, with tracking on and State Unchanged, setting DocumentID
                    // from 5 to 6 throws and the field keeps 5, while assigning 5 again skips this
                    // check entirely.
                    if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'DocumentID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._documentID = value;
                    this.OnPropertyChanged("DocumentID");
                }
            }
        }
        
        [DataMember()]
        public string Title {
            get {
                return this._title;
            }
            set {
                // String != compares contents, so assigning "Spec" over an existing "Spec" raises
                // no event and leaves the tracker state as it was.
                if ((this._title != value)) {
                    this._title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }
        
        [DataMember()]
        public string FileName {
            get {
                return this._fileName;
            }
            set {
                if ((this._fileName != value)) {
                    this._fileName = value;
                    this.OnPropertyChanged("FileName");
                }
            }
        }
        
        [DataMember()]
        public string FileExtension {
            get {
                return this._fileExtension;
            }
            set {
                if ((this._fileExtension != value)) {
                    this._fileExtension = value;
                    this.OnPropertyChanged("FileExtension");
                }
            }
        }
        
        [DataMember()]
        public string Revision {
            get {
                return this._revision;
            }
            set {
                if ((this._revision != value)) {
                    this._revision = value;
                    this.OnPropertyChanged("Revision");
                }
            }
        }
        
        [DataMember()]
        public int ChangeNumber {
            get {
                return this._changeNumber;
            }
            set {
                if ((this._changeNumber != value)) {
                    this._changeNumber = value;
                    this.OnPropertyChanged("ChangeNumber");
                }
            }
        }
        
        [DataMember()]
        public byte Status {
            get {
                return this._status;
            }
            set {
                if ((this._status != value)) {
                    this._status = value;
                    this.OnPropertyChanged("Status");
                }
            }
        }
        
        [DataMember()]
        public string DocumentSummary {
            get {
                return this._documentSummary;
            }
            set {
                if ((this._documentSummary != value)) {
                    this._documentSummary = value;
                    this.OnPropertyChanged("DocumentSummary");
                }
            }
        }
        
        [DataMember()]
        public byte[] Document1 {
            get {
                return this._document1;
            }
            set {
                // Arrays compare by reference here: assigning a new array with the same bytes
                // still counts as a change and marks the object Modified, while editing bytes of
                // the current array in place raises nothing.
                if ((this._document1 != value)) {
                    this._document1 = value;
                    this.OnPropertyChanged("Document1");
                }
            }
        }

        [DataMember()]
        public System.DateTime ModifiedDate {
            get {
                return this._modifiedDate;
            }
            set {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as equal and is not stored.
                if ((this._modifiedDate != value)) {
                    this._modifiedDate = value;
                    this.OnPropertyChanged("ModifiedDate");
                }
            }
        }
        
        [DataMember()]
        public TrackableCollection<ProductDocument> ProductDocuments {
            get {
                // The collection is created on first read and hooked to FixupProductDocuments at
                // once, so items added to it get the same fixup as items added to an assigned
                // collection.
                if ((this._productDocuments == null)) {
                    this._productDocuments = new TrackableCollection<ProductDocument>();
                    this._productDocuments.CollectionChanged += this.FixupProductDocuments;
                }
                return this._productDocuments;
            }
            set {
                if ((object.ReferenceEquals(this._productDocuments, value) != true)) {
                    // Swapping the whole collection is not recorded as additions or removals, so
                    // it is allowed only while tracking is off.
                    if ((ChangeTracker.ChangeTrackingEnabled == true)) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // The old collection is detached first: its fixup handler is removed and each
                    // of its items stops listening to this tracker's state changes.
                    if ((this._productDocuments != null)) {
                        this._productDocuments.CollectionChanged -= this.FixupProductDocuments;
                        foreach (ProductDocument item in this._productDocuments) {
                            this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    this._productDocuments = value;
                    // Items already in the new collection only get the cascade-delete
                    // subscription; their back-references are not set and nothing is recorded,
                    // since FixupProductDocuments handles later additions only.
                    if ((this._productDocuments != null)) {
                        this._productDocuments.CollectionChanged += this.FixupProductDocuments;
                        foreach (ProductDocument item in this._productDocuments) {
                            this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // The navigation variant raises PropertyChanged without moving the tracker to
                    // Modified.
                    this.OnNavigationPropertyChanged("ProductDocuments");
                }
            }
        }
        
        /// <summary>
        /// Backing delegate for the explicitly implemented PropertyChanged event below; both
        /// OnPropertyChanged variants invoke it.
        /// </summary>
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// State change comes before notification, so a handler already sees Modified; for example,
        /// an Unchanged Document whose Title goes from "A" to "B" becomes Modified, while an Added
        /// or Deleted one keeps its state.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            // Reading ChangeTracker here creates a tracker if none exists yet.
            if ((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Used for collection replacement, which notifies listeners but leaves the tracker state
        /// untouched.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Explicit implementation: subscribers must attach through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }
        
        /// <summary>
        /// The tracker is itself a data member, so its state is serialized along with the entity's
        /// values.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                // Created lazily and hooked to HandleObjectStateChanging at once, so a delete on a
                // fresh tracker still clears navigation properties.
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            // Null is accepted; the next read of the getter then creates a fresh tracker. Only
            // this object's own state handler moves to the new tracker.
            set {
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
                  
        /// <summary>
        /// When this object is moving to Deleted, its child collection is emptied; the
        /// CollectionChanged notification from Clear goes to FixupProductDocuments, which unlinks
        /// and records any items it reports as OldItems.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                this.ClearNavigationProperties();
            }
        }
        
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks.
        /// </summary>
        private bool _isDeserializing;
        
        /// <summary>
        /// This method is on deserializing.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context) {
            // Runs before the serializer assigns any member, so collection fixup is skipped while
            // ProductDocuments is being filled.
            this.IsDeserializing = true;
        }
        
        /// <summary>
        /// This method is on deserialized.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context) {
            // The flag is cleared before tracking is enabled, so every later collection change
            // goes through full fixup and is recorded.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        /// <summary>
        /// Derived types may read the flag; only the deserialization callbacks set it.
        /// </summary>
        protected bool IsDeserializing {
            get {
                return this._isDeserializing;
            }
            private set {
                this._isDeserializing = value;
            }
        }
        
        /// <summary>
        /// Going through the getter creates an empty collection if none exists, so Clear never runs
        /// on null.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            this.ProductDocuments.Clear();
        }
        
        private void FixupProductDocuments(object sender, NotifyCollectionChangedEventArgs e) {
            // During deserialization items arrive with their references already in the data, so
            // back-references, tracking and subscriptions are not touched here.
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (ProductDocument item in e.NewItems) {
                    // Each added item gets this Document as its back-reference, whether or not
                    // tracking is on.
                    item.Document = this;
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true)) {
                        // An untracked child added to a tracked parent has StartTracking called
                        // first, so the addition is recorded against a child that is also being
                        // tracked.
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("ProductDocuments", item);
                    }
                    // The child subscribes to this Document's state changes, so a later change of
                    // the parent's state reaches the child's HandleCascadeDelete.
                    this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if ((e.OldItems != null)) {
                foreach (ProductDocument item in e.OldItems) {
                    // The back-reference is cleared only if it still points here, so an item
                    // already moved to another Document keeps its new parent.
                    if (object.ReferenceEquals(item.Document, this)) {
                        item.Document = null;
                    }
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true)) {
                        ChangeTracker.RecordRemovalFromCollectionProperties("ProductDocuments", item);
                        // A removed item that was Added is only dropped from the collection; any
                        // other item, for example an Unchanged one, is also marked deleted.
                        if ((item.ChangeTracker.State != ObjectState.Added)) {
                            item.MarkAsDeleted();
                        }
                    }
                    // Unsubscribing ends cascade-delete for a removed item, whether or not
                    // tracking is on.
                    this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    }
    
    /// <summary>
    /// Same tracking pattern as Document, with EmployeeDepartmentHistory children; KnownType lets
    /// those children be deserialized through EmployeeDepartmentHistories.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(EmployeeDepartmentHistory))]
    public class Department : IObjectWithChangeTracker, INotifyPropertyChanged {
        private short _departmentID;
        private string _name;
        private string _groupName;
        private System.DateTime _modifiedDate;
        private TrackableCollection<EmployeeDepartmentHistory> _employeeDepartmentHistories;
        [DataMember()]
        public short DepartmentID {
            get {
                return this._departmentID;
            }
            set {
                if ((this._departmentID != value)) {
                    // DepartmentID is a short key; it may change only while tracking is off or
                    // State is Added, otherwise a differing value throws before the field is
                    // touched.
                    if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'DepartmentID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._departmentID = value;
                    this.OnPropertyChanged("DepartmentID");
                }
            }
        }
        
        [DataMember()]
        public string Name {
            get {
                return this._name;
            }
            set {
                // String contents are compared, so repeating the current Name or GroupName neither
                // notifies nor marks the Department Modified.
                if ((this._name != value)) {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        
        [DataMember()]
        public string GroupName {
            get {
                return this._groupName;
            }
            set {
                if ((this._groupName != value)) {
                    this._groupName = value;
                    this.OnPropertyChanged("GroupName");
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
        public TrackableCollection<EmployeeDepartmentHistory> EmployeeDepartmentHistories {
            get {
                // Created on first read with the fixup handler attached, so callers never see a
                // null collection.
                if ((this._employeeDepartmentHistories == null)) {
                    this._employeeDepartmentHistories = new TrackableCollection<EmployeeDepartmentHistory>();
                    this._employeeDepartmentHistories.CollectionChanged += this.FixupEmployeeDepartmentHistories;
                }
                return this._employeeDepartmentHistories;
            }
            set {
                if ((object.ReferenceEquals(this._employeeDepartmentHistories, value) != true)) {
                    // Replacement is allowed only while tracking is off, because the swap is not
                    // recorded as additions or removals.
                    if ((ChangeTracker.ChangeTrackingEnabled == true)) {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Old items stop listening to this Department's state changes before the new
                    // collection's items start listening.
                    if ((this._employeeDepartmentHistories != null)) {
                        this._employeeDepartmentHistories.CollectionChanged -= this.FixupEmployeeDepartmentHistories;
                        foreach (EmployeeDepartmentHistory item in this._employeeDepartmentHistories) {
                            this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                        }
                    }
                    this._employeeDepartmentHistories = value;
                    if ((this._employeeDepartmentHistories != null)) {
                        this._employeeDepartmentHistories.CollectionChanged += this.FixupEmployeeDepartmentHistories;
                        foreach (EmployeeDepartmentHistory item in this._employeeDepartmentHistories) {
                            this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                        }
                    }
                    // Raises PropertyChanged without changing the tracker state.
                    this.OnNavigationPropertyChanged("EmployeeDepartmentHistories");
                }
            }
        }
        
        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// A property change moves an Unchanged or Modified Department to Modified; Added and
        /// Deleted states are kept.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if ((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)) {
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
        
        /// <summary>
        /// Explicit interface event; listeners subscribe through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }
        
        /// <summary>
        /// Serialized with the entity so its state travels with the values.
        /// </summary>
        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            // Moves only this Department's own state handler from the old tracker to the new one;
            // null leaves a fresh tracker to be created on next read.
            set {
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// A transition to Deleted empties EmployeeDepartmentHistories, and the removal goes
        /// through FixupEmployeeDepartmentHistories.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                this.ClearNavigationProperties();
            }
        }
        
        private bool _isDeserializing;
        
        /// <summary>
        /// This method is on deserializing.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context) {
            // Set before members are filled so the collection handler returns early for every item
            // the serializer adds.
            this.IsDeserializing = true;
        }
        
        /// <summary>
        /// This method is on deserialized.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context) {
            // Tracking starts only after all members are in place, so loading is never recorded as
            // changes.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected bool IsDeserializing {
            get {
                return this._isDeserializing;
            }
            private set {
                this._isDeserializing = value;
            }
        }
        
        /// <summary>
        /// Reads through the getter, so an unset collection is created and the Clear call has an
        /// object to act on.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
            this.EmployeeDepartmentHistories.Clear();
        }
        
        private void FixupEmployeeDepartmentHistories(object sender, NotifyCollectionChangedEventArgs e) {
            // Items added during deserialization keep the references they were read with; nothing
            // is recorded.
            if (this.IsDeserializing) {
                return;
            }
            if ((e.NewItems != null)) {
                foreach (EmployeeDepartmentHistory item in e.NewItems) {
                    // Sets the child's back-reference to this Department for every added item.
                    item.Department = this;
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true)) {
                        // A child added while this Department is tracked has StartTracking called
                        // if its own tracking is off, then the addition is recorded under the
                        // EmployeeDepartmentHistories name.
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false)) {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("EmployeeDepartmentHistories", item);
                    }
                    // Subscribes the child to this Department's state changes for cascade delete.
                    this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if ((e.OldItems != null)) {
                foreach (EmployeeDepartmentHistory item in e.OldItems) {
                    // Only a back-reference that still points to this Department is cleared.
                    if (object.ReferenceEquals(item.Department, this)) {
                        item.Department = null;
                    }
                    if ((this.ChangeTracker.ChangeTrackingEnabled == true)) {
                        ChangeTracker.RecordRemovalFromCollectionProperties("EmployeeDepartmentHistories", item);
                        // Children still in Added state are just removed; others are marked
                        // deleted when removed from a tracked Department.
                        if ((item.ChangeTracker.State != ObjectState.Added)) {
                            item.MarkAsDeleted();
                        }
                    }
                    // A removed child no longer reacts to this Department's state changes.
                    this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
    }
    
    /// <summary>
    /// Tracked entity with scalar members only; no navigation collection, so no fixup handler or
    /// cascade subscriptions.
    /// </summary>
    [DataContract(IsReference=true)]
    public class DatabaseLog : IObjectWithChangeTracker, INotifyPropertyChanged {
        private int _databaseLogID;
        private System.DateTime _postTime;
        private string _databaseUser;
        private string _event;
        private string _schema;
        private string _object;
        private string _tSQL;
        private string _xmlEvent;
        [DataMember()]
        public int DatabaseLogID {
            get {
                return this._databaseLogID;
            }
            set {
                if ((this._databaseLogID != value)) {
                    // DatabaseLogID is the key: with tracking on and a state other than Added,
                    // assigning a different value throws.
                    if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added))) {
                        throw new InvalidOperationException("The property \'DatabaseLogID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._databaseLogID = value;
                    this.OnPropertyChanged("DatabaseLogID");
                }
            }
        }
        
        [DataMember()]
        public System.DateTime PostTime {
            get {
                return this._postTime;
            }
            set {
                // DateTime comparison ignores Kind, so PostTime values with equal ticks are
                // treated as unchanged.
                if ((this._postTime != value)) {
                    this._postTime = value;
                    this.OnPropertyChanged("PostTime");
                }
            }
        }
        
        [DataMember()]
        public string DatabaseUser {
            get {
                return this._databaseUser;
            }
            set {
                if ((this._databaseUser != value)) {
                    this._databaseUser = value;
                    this.OnPropertyChanged("DatabaseUser");
                }
            }
        }
        
        [DataMember()]
        public string Event {
            get {
                return this._event;
            }
            set {
                if ((this._event != value)) {
                    this._event = value;
                    this.OnPropertyChanged("Event");
                }
            }
        }
        
        [DataMember()]
        public string Schema {
            get {
                return this._schema;
            }
            set {
                if ((this._schema != value)) {
                    this._schema = value;
                    this.OnPropertyChanged("Schema");
                }
            }
        }
        
        [DataMember()]
        public string Object {
            get {
                return this._object;
            }
            set {
                // Same equality rule as the other string members: an equal string raises nothing
                // and leaves the tracker state alone.
                if ((this._object != value)) {
                    this._object = value;
                    this.OnPropertyChanged("Object");
                }
            }
        }
        
        [DataMember()]
        public string TSQL {
            get {
                return this._tSQL;
            }
            set {
                if ((this._tSQL != value)) {
                    this._tSQL = value;
                    this.OnPropertyChanged("TSQL");
                }
            }
        }

        [DataMember()]
        public string XmlEvent {
            get {
                return this._xmlEvent;
            }
            set {
                if ((this._xmlEvent != value)) {
                    this._xmlEvent = value;
                    this.OnPropertyChanged("XmlEvent");
                }
            }
        }

        private event System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// Moves an Unchanged or Modified DatabaseLog to Modified before notifying; Added and
        /// Deleted are kept.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if ((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)) {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Nothing in DatabaseLog calls this, since it has no navigation properties; it keeps the
        /// same overridable hook as the other entities.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName) {
            if ((this._propertyChanged != null)) {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Explicit interface event; subscribers attach through INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
            add {
                this._propertyChanged += value;
            }
            remove {
                this._propertyChanged -= value;
            }
        }
        
        [DataMember()]
        public ObjectChangeTracker ChangeTracker {
            get {
                // Created on first read and hooked to HandleObjectStateChanging.
                if ((this._changeTracker == null)) {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set {
                // Moves this object's state handler to the new tracker; null is allowed and the
                // getter creates a new one later.
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging -= this.HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null)) {
                    this._changeTracker.ObjectStateChanging += this.HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// On a transition to Deleted this calls ClearNavigationProperties, which has nothing to
        /// clear for this type.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e) {
            if (e.NewState == ObjectState.Deleted) {
                this.ClearNavigationProperties();
            }
        }
        
        private bool _isDeserializing;
        
        /// <summary>
        /// This method is on deserializing.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context) {
            // Set before the serializer assigns members.
            this.IsDeserializing = true;
        }
        
        /// <summary>
        /// This method is on deserialized.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context) {
            // Clears the flag, then turns tracking on once every member has been read.
            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Readable by derived types; set only by the deserialization callbacks.
        /// </summary>
        protected bool IsDeserializing {
            get {
                return this._isDeserializing;
            }
            private set {
                this._isDeserializing = value;
            }
        }
        
        /// <summary>
        /// Empty because DatabaseLog has no child collections; it keeps the same overridable hook
        /// as the other entities.
        /// </summary>
        protected virtual void ClearNavigationProperties() {
        }
    }
}
