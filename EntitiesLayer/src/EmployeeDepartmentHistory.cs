/*
 * A self-tracking history record whose only shown property is a Department reference, kept in step
 * with that department's EmployeeDepartmentHistories collection. Setting Department moves this
 * record from the old department's collection to the new one. While the record is tracked, it also
 * records or cancels the original reference and starts tracking the new department.
 * HandleCascadeDelete marks the record Deleted when the tracker it listens to is about to become
 * Deleted, and deleting the record itself clears its Department.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// One stay of an employee in a department. It is deleted with its Department.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Department))]
    public class EmployeeDepartmentHistory : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Navigation Properties
        
        private Department _department;
        [DataMember()]
        public Department Department
        {
            get
            {
                return this._department;
            }
            set
            {
                // Assigning the same department object again does nothing, so no fixup or record
                // is made.
                if ((object.ReferenceEquals(this._department, value) == false))
                {
                    // The old value is kept before the field is overwritten so the fixup can
                    // detach this record from the old department.
                    Department previousValue = this._department;
                    this._department = value;
                    this.FixupDepartment(previousValue);
                    this.OnNavigationPropertyChanged("Department");
                }
            }
        }
        #endregion
        #region Change Tracking
    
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
            if ((e.NewState == ObjectState.Deleted))
            {
                this.ClearNavigationProperties();
            }
        }
        
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                // MarkAsDeleted also switches tracking on, so the record is marked even if it was
                // untracked.
                this.MarkAsDeleted();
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
            // Runs as the record is about to become Deleted. Setting Department to null goes
            // through the setter, so the record leaves its department's collection and, while
            // tracked, the old department is recorded as the original value.
            this.Department = null;
        }
        #endregion
        #region Association Fixup
        
        private void FixupDepartment(Department previousValue)
        {
            // While deserializing, both sides are restored from the wire, so neither collection is
            // touched and nothing is recorded.
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                // The Contains checks make the fixup skip the side that already holds the record,
                // so repeated or mirrored calls never add it twice.
                if (previousValue.EmployeeDepartmentHistories.Contains(this))
                {
                    previousValue.EmployeeDepartmentHistories.Remove(this);
                }
            }
            if ((this.Department != null))
            {
                if ((this.Department.EmployeeDepartmentHistories.Contains(this) == false))
                {
                    this.Department.EmployeeDepartmentHistories.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: a tracked record moves from department A to B, so A is recorded as the
                // original. Moving it back to A finds the recorded A equal to the current value,
                // by reference, and removes the entry, leaving no change pending. Moving on from B
                // to C keeps A, because only the first recorded value is stored.
                if (ChangeTracker.OriginalValues.ContainsKey("Department")
                            && (ChangeTracker.OriginalValues["Department"] == this.Department))
                {
                    ChangeTracker.OriginalValues.Remove("Department");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Department", previousValue);
                }
                if (((this.Department != null) 
                            && (this.Department.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    // A new department reached through a tracked record is tracked too, so its
                    // later edits are recorded.
                    this.Department.StartTracking();
                }
            }
        }
        #endregion
    }
}
