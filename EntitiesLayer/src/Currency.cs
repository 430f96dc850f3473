/*
 * A self-tracking currency with a string key and a collection of CountryRegionCurrency links kept
 * in step with it. Adding a link points it back at this currency, starts tracking it, records the
 * addition and subscribes its HandleCascadeDelete to this currency's state changes. Removing a
 * link clears that back-reference and unsubscribes the link; while tracking is on, it also records
 * the removal and marks the link Deleted unless it is a pending insert. When the currency itself
 * is being marked Deleted, its collection is cleared one item at a time, so every link goes
 * through that removal path.
 */
namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// A currency. Its CountryRegionCurrency links are deleted with it.
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CountryRegionCurrency))]
    public class Currency : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        
        private string _currencyCode;
        [DataMember()]
        public string CurrencyCode
        {
            get
            {
                return this._currencyCode;
            }
            set
            {
                if (this._currencyCode != value)
                {
                    // Example: once a loaded currency is tracked and Unchanged, changing its code
                    // to any other value throws. Only an untracked or Added currency can take a
                    // new code.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'CurrencyCode\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._currencyCode = value;
                    this.OnPropertyChanged("CurrencyCode");
                }
            }
        }
        #endregion
        #region Navigation Properties
        
        private TrackableCollection<CountryRegionCurrency> _countryRegionCurrencies;
        [DataMember()]
        public TrackableCollection<CountryRegionCurrency> CountryRegionCurrencies
        {
            get
            {
                // Created on first read with the fixup attached, so items added through the getter
                // go through FixupCountryRegionCurrencies.
                if ((this._countryRegionCurrencies == null))
                {
                    this._countryRegionCurrencies = new TrackableCollection<CountryRegionCurrency>();
                    this._countryRegionCurrencies.CollectionChanged += FixupCountryRegionCurrencies;
                }
                return this._countryRegionCurrencies;
            }
            set
            {
                if ((object.ReferenceEquals(this._countryRegionCurrencies, value) == false))
                {
                    // Replacing the whole collection is allowed only while tracking is off, such
                    // as before OnDeserializedMethod runs. With tracking on, items must be added
                    // or removed one by one so that each change is recorded.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    // Cascade subscriptions move with the items: the old items stop listening to
                    // this currency's state changes and the new ones start. No back-reference is
                    // set here and nothing is recorded.
                    if ((this._countryRegionCurrencies != null))
                    {
                        this._countryRegionCurrencies.CollectionChanged -= FixupCountryRegionCurrencies;
                        foreach (CountryRegionCurrency countryRegionCurrency in this._countryRegionCurrencies)
                        {
                            this.ChangeTracker.ObjectStateChanging -= countryRegionCurrency.HandleCascadeDelete;
                        }
                    }
                    this._countryRegionCurrencies = value;
                    if ((this._countryRegionCurrencies != null))
                    {
                        this._countryRegionCurrencies.CollectionChanged += FixupCountryRegionCurrencies;
                        foreach (CountryRegionCurrency countryRegionCurrency in this._countryRegionCurrencies)
                        {
                            this.ChangeTracker.ObjectStateChanging += countryRegionCurrency.HandleCascadeDelete;
                        }
                    }
                    this.OnNavigationPropertyChanged("CountryRegionCurrencies");
                }
            }
        }
        #endregion
        #region Change Tracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Example: a tracked, Unchanged currency becomes Modified on its first change, while
            // an Added one stays Added.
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
            // Runs when the currency is about to become Deleted. TrackableCollection removes the
            // links one at a time, so the fixup marks each link that is not Added as Deleted and
            // drops its cascade subscription.
            this.CountryRegionCurrencies.Clear();
        }
        #endregion
        #region Association Fixup
        
        private void FixupCountryRegionCurrencies(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Links added by the serializer are left as they came: no back-reference, record or
            // cascade subscription is made for them here.
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (CountryRegionCurrency item in e.NewItems)
                {
                    item.Currency = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            // A newly created link keeps the tracker's default Added state,
                            // because the State setter ignored changes while it was untracked.
                            // Once it is tracked here, it counts as an insert.
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("CountryRegionCurrencies", item);
                    }
                    this.ChangeTracker.ObjectStateChanging += item.HandleCascadeDelete;
                }
            }
            if ((e.OldItems != null))
            {
                foreach (CountryRegionCurrency item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here, so a link
                    // already moved to another currency keeps its new owner.
                    if (ReferenceEquals(item.Currency, this))
                    {
                        item.Currency = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CountryRegionCurrencies", item);
                        // Example: a link added while tracked and then removed is still Added. Its
                        // addition record is cancelled by the removal record, and it is simply
                        // dropped, not deleted. A link that came from the store is marked Deleted.
                        if ((item.ChangeTracker.State != ObjectState.Added))
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        #endregion
    }
}
