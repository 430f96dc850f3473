/*
 * Holds one build-version record as a serializable entity that tracks its own changes. Each
 * property setter ignores a write of an equal value; otherwise it stores the value and calls
 * OnPropertyChanged, which moves the lazily created ChangeTracker to Modified and raises
 * PropertyChanged. The key SystemInformationID can change only while tracking is off or the object
 * is Added. The deserialization callbacks set IsDeserializing before the load and switch tracking
 * on after it.
 */
namespace EntitiesLayer
{
    [System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public class AWBuildVersion : IObjectWithChangeTracker, System.ComponentModel.INotifyPropertyChanged
    {
        private byte _systemInformationID;
        private string _database_Version;
        private System.DateTime _versionDate;
        private System.DateTime _modifiedDate;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte SystemInformationID
        {
            get
            {
                return this._systemInformationID;
            }
            set
            {
                if ((this._systemInformationID != value))
                {
                    // With tracking enabled, a key change is allowed only in the Added state. For
                    // example, an Unchanged object throws here, and because the throw comes before
                    // the assignment it keeps its old value.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new System.InvalidOperationException("The property \'SystemInformationID\' is part of the object\'s key and cann" +
                                "ot be changed. Changes to key properties can only be made when the object is" +
                                " not being tracked or is in the Added state.");
                    }
                    this._systemInformationID = value;
                    this.OnPropertyChanged("SystemInformationID");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Database_Version
        {
            get
            {
                return this._database_Version;
            }
            set
            {
                if ((this._database_Version != value))
                {
                    this._database_Version = value;
                    this.OnPropertyChanged("Database_Version");
                }
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime VersionDate
        {
            get
            {
                return this._versionDate;
            }
            set
            {
                if ((this._versionDate != value))
                {
                    this._versionDate = value;
                    this.OnPropertyChanged("VersionDate");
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
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Unchanged or Modified becomes Modified, while Added and Deleted are kept, so an
            // object stays Added or Deleted after any property write.
            if (((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted)))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Only raises the event and leaves State as it is.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(string propertyName)
        {
            if ((this._propertyChanged != null))
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Implemented explicitly, so handlers can subscribe only through an INotifyPropertyChanged
        /// reference; they all share the private _propertyChanged delegate.
        /// </summary>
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
                // The first read creates a tracker and subscribes to it, so the getter never
                // returns null, even after the setter stored null.
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker();
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // The old tracker is unsubscribed before the swap, so a replaced tracker no longer
                // calls this object's handler.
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
            // Only a change to Deleted has an effect here.
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        protected bool IsDeserializing { get; private set; }
        [System.Runtime.Serialization.OnDeserializingAttribute()]
        public void OnDeserializingMethod(System.Runtime.Serialization.StreamingContext context)
        {
            // The serializer calls this before it fills members, so code that checks
            // IsDeserializing can tell a load from a user edit.
            this.IsDeserializing = true;
        }
        [System.Runtime.Serialization.OnDeserializedAttribute()]
        public void OnDeserializedMethod(System.Runtime.Serialization.StreamingContext context)
        {
            this.IsDeserializing = false;
            // Tracking starts only once the load has finished, so from here on the key guard
            // applies to this object.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        /// <summary>
        /// Empty because this entity has no navigation properties; a derived class can override it.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
        }
    }
}
