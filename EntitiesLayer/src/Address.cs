/*
 * A self-tracking address entity. Its setters report each real change through OnPropertyChanged,
 * which marks the attached ObjectChangeTracker Modified once tracking is on, and the tracker is
 * serialized with the entity. The tracker is created on first access with
 * HandleObjectStateChanging hooked to it. After deserialization tracking is switched on, so edits
 * made on the receiving side are recorded. The key can change only while the entity is untracked
 * or Added.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A postal address, read and updated through the address service.
    /// </summary>
    [DataContract(IsReference=true)]
    public class Address : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        
        private int _addressID;
        [DataMember()]
        public int AddressID
        {
            get
            {
                return this._addressID;
            }
            set
            {
                if (this._addressID != value)
                {
                    // Example: an address loaded by the service is tracked and Unchanged, so
                    // changing its AddressID from 3 to 4 throws. Before StartTracking, or while
                    // the state is Added, the new key is accepted.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'AddressID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._addressID = value;
                    this.OnPropertyChanged("AddressID");
                }
            }
        }
        
        private string _addressLine1;
        [DataMember()]
        public string AddressLine1
        {
            get
            {
                return this._addressLine1;
            }
            set
            {
                // String equality compares text, so reassigning the same line changes nothing and
                // the state is kept.
                if (this._addressLine1 != value)
                {
                    this._addressLine1 = value;
                    this.OnPropertyChanged("AddressLine1");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added stays an insert and Deleted stays a delete; any other state becomes Modified.
            // While tracking is off the State setter drops the value, so edits made before
            // StartTracking leave no trace.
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
        /// Reference changes only notify listeners; they do not mark the entity Modified.
        /// </summary>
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
                // The handler moves from the old tracker to the new one, so a replaced tracker no
                // longer calls back into this entity.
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
            // Raised before the state becomes Deleted. Address has no navigation properties, so
            // there is nothing to clear.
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
            // The serializer has already restored State through the tracker's field, so turning
            // tracking on here keeps the state that was sent and records only later edits.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
        }
        #endregion
    }
}
