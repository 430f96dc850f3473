namespace EntitiesLayer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Implemented by every self-tracking entity, so related entities and the extensions below can
    /// reach its tracker.
    /// </summary>
    public interface IObjectWithChangeTracker
    {
        ObjectChangeTracker ChangeTracker { get; }
    }
    
    public enum ObjectState
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }
    
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
    
    /// <summary>
    /// Records an entity's state, the original values of the properties it changed and the items
    /// added to or removed from its collections. All of it is serialized with the entity, so the
    /// tier that receives the graph sees what was changed. Nothing is recorded while tracking is off.
    /// </summary>
    [DataContract(IsReference=true)]
    public class ObjectChangeTracker
    {
        // A new entity is a pending insert. The state is serialized through the field, so reading
        // it back bypasses the setter, which ignores values while tracking is off.
        [DataMember(Name="State")]
        private ObjectState _objectState = ObjectState.Added;
        [DataMember(Name="OriginalValues")]
        private Dictionary<string, object> _originalValues;
        [DataMember(Name="ObjectsAddedToCollectionProperties")]
        private Dictionary<string, List<object>> _objectsAddedToCollectionProperties;
        [DataMember(Name="ObjectsRemovedFromCollectionProperties")]
        private Dictionary<string, List<object>> _objectsRemovedFromCollectionProperties;
        
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;
        
        public bool ChangeTrackingEnabled { get; set; }
        
        public ObjectState State
        {
            get
            {
                return this._objectState;
            }
            set
            {
                if (this.ChangeTrackingEnabled)
                {
                    // Raised before the change, so handlers still see the old state.
                    if ((this.ObjectStateChanging != null))
                    {
                        this.ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = value });
                    }
                    this._objectState = value;
                }
            }
        }
        
        public Dictionary<string, object> OriginalValues
        {
            get
            {
                if ((this._originalValues == null))
                {
                    this._originalValues = new Dictionary<string, object>();
                }
                return this._originalValues;
            }
        }
        
        public Dictionary<string, List<object>> ObjectsAddedToCollectionProperties
        {
            get
            {
                if ((this._objectsAddedToCollectionProperties == null))
                {
                    this._objectsAddedToCollectionProperties = new Dictionary<string, List<object>>();
                }
                return this._objectsAddedToCollectionProperties;
            }
        }
        
        public Dictionary<string, List<object>> ObjectsRemovedFromCollectionProperties
        {
            get
            {
                if ((this._objectsRemovedFromCollectionProperties == null))
                {
                    this._objectsRemovedFromCollectionProperties = new Dictionary<string, List<object>>();
                }
                return this._objectsRemovedFromCollectionProperties;
            }
        }
        
        /// <summary>
        /// Only the first value recorded for a property is kept: that is the one the store holds.
        /// </summary>
        public void RecordOriginalValue(string propertyName, object value)
        {
            if (this.ChangeTrackingEnabled && (this.OriginalValues.ContainsKey(propertyName) == false))
            {
                this.OriginalValues.Add(propertyName, value);
            }
        }
        
        public void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (this.ChangeTrackingEnabled)
            {
                Record(this.ObjectsAddedToCollectionProperties, this.ObjectsRemovedFromCollectionProperties, propertyName, value);
            }
        }
        
        public void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (this.ChangeTrackingEnabled)
            {
                Record(this.ObjectsRemovedFromCollectionProperties, this.ObjectsAddedToCollectionProperties, propertyName, value);
            }
        }
        
        // An item that goes back where it was only cancels the opposite record: removing an item
        // that was added while tracked leaves nothing pending for that collection.
        private static void Record(Dictionary<string, List<object>> records, Dictionary<string, List<object>> opposite, string propertyName, object value)
        {
            List<object> items;
            if (opposite.TryGetValue(propertyName, out items) && items.Remove(value))
            {
                if ((items.Count == 0))
                {
                    opposite.Remove(propertyName);
                }
                return;
            }
            if ((records.TryGetValue(propertyName, out items) == false))
            {
                items = new List<object>();
                records.Add(propertyName, items);
            }
            items.Add(value);
        }
    }
    
    /// <summary>
    /// The base Clear raises a single Reset without OldItems. This one removes the items one at a
    /// time, so the fixups see every old item.
    /// </summary>
    public class TrackableCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            new List<T>(this).ForEach(t => this.Remove(t));
        }
    }
    
    public static class ObjectWithChangeTrackerExtensions
    {
        public static void StartTracking(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        public static void MarkAsDeleted(this IObjectWithChangeTracker trackingItem)
        {
            trackingItem.ChangeTracker.ChangeTrackingEnabled = true;
            trackingItem.ChangeTracker.State = ObjectState.Deleted;
        }
    }
}
