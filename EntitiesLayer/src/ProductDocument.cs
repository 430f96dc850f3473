/*
 * Tracks a product-to-document link and keeps its Document reference in step with that document's
 * ProductDocuments collection. Setting Document stores the value, runs FixupDocument to move this
 * link between collections and record the original reference, then notifies listeners. A lazily
 * created ObjectChangeTracker triggers the clearing of the reference when the state changes to
 * Deleted. Fixups are skipped during deserialization, and tracking starts when it ends.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Links a document to a product. It is deleted with its Document.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Document))]
    public class ProductDocument : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Navigation Properties
        
        /// <summary>
        /// The only navigation property; it is kept in step with Document.ProductDocuments by
        /// FixupDocument.
        /// </summary>
        private Document _document;
        [DataMember()]
        public Document Document
        {
            get
            {
                return this._document;
            }
            set
            {
                if ((object.ReferenceEquals(this._document, value) == false))
                {
                    // Capturing the old value before the assignment lets the fixup detach from it
                    // while reading the new one.
                    Document previousValue = this._document;
                    this._document = value;
                    this.FixupDocument(previousValue);
                    this.OnNavigationPropertyChanged("Document");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        /// <summary>
        /// Any state except Added or Deleted becomes Modified; no scalar setter on this type calls
        /// it.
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
        
        /// <summary>
        /// Its signature matches an ObjectStateChanging handler, so it can be attached to another
        /// object's tracker; when that tracker reports Deleted, this link is marked deleted too.
        /// Being internal, only this assembly can attach it.
        /// </summary>
        internal void HandleCascadeDelete(object sender, ObjectStateChangingEventArgs e)
        {
            if ((e.NewState == ObjectState.Deleted))
            {
                this.MarkAsDeleted();
            }
        }
        
        /// <summary>
        /// While true, FixupDocument returns without touching collections or the tracker.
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
            // Tracking is enabled only after every member is read, so reading in the graph records
            // nothing.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        
        protected virtual void ClearNavigationProperties()
        {
            // Going through the setter makes FixupDocument remove this link from the document's
            // collection.
            this.Document = null;
        }
        #endregion
        #region Association Fixup
        
        /// <summary>
        /// The Contains checks avoid duplicates and stop any loop if the document's collection sets
        /// Document back to this object.
        /// </summary>
        private void FixupDocument(Document previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.ProductDocuments.Contains(this))
                {
                    previousValue.ProductDocuments.Remove(this);
                }
            }
            if ((this.Document != null))
            {
                if ((this.Document.ProductDocuments.Contains(this) == false))
                {
                    this.Document.ProductDocuments.Add(this);
                }
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // Example: with tracking on, changing D1 to D2 records D1. If the stored original
                // is D1 and Document returns to D1, the entry is dropped.
                if (ChangeTracker.OriginalValues.ContainsKey("Document")
                            && (ChangeTracker.OriginalValues["Document"] == this.Document))
                {
                    ChangeTracker.OriginalValues.Remove("Document");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Document", previousValue);
                }
                if (((this.Document != null) 
                            && (this.Document.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    // A document reached from a tracked link is put under tracking as well.
                    this.Document.StartTracking();
                }
            }
        }
        #endregion
    }
}
