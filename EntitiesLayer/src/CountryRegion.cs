namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// Business entity
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(CountryRegionCurrency))]
    [KnownType(typeof(StateProvince))]
    public class CountryRegion : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
    {
        #region Primitive Properties
        
        private string _countryRegionCode;
        [DataMember()]
        public string CountryRegionCode
        {
            get
            {
                return this._countryRegionCode;
            }
            set
            {
                if (this._countryRegionCode != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'CountryRegionCode\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._countryRegionCode = value;
                    this.OnPropertyChanged("CountryRegionCode");
                }
            }
        }
        
        private string _name;
        [DataMember()]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
        
        private System.DateTime _modifiedDate;
        [DataMember()]
        public System.DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this._modifiedDate != value)
                {
                    this._modifiedDate = value;
                    this.OnPropertyChanged("ModifiedDate");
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
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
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
        
        private TrackableCollection<StateProvince> _stateProvinces;
        [DataMember()]
        public TrackableCollection<StateProvince> StateProvinces
        {
            get
            {
                if ((this._stateProvinces == null))
                {
                    this._stateProvinces = new TrackableCollection<StateProvince>();
                    this._stateProvinces.CollectionChanged += FixupStateProvinces;
                }
                return this._stateProvinces;
            }
            set
            {
                if ((object.ReferenceEquals(this._stateProvinces, value) == false))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
                    if ((this._stateProvinces != null))
                    {
                        this._stateProvinces.CollectionChanged -= FixupStateProvinces;
                    }
                    this._stateProvinces = value;
                    if ((this._stateProvinces != null))
                    {
                        this._stateProvinces.CollectionChanged += FixupStateProvinces;
                    }
                    this.OnNavigationPropertyChanged("StateProvinces");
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
        
        private bool _isDeserializing;
    
        protected bool IsDeserializing
        {
            get
            {
                return _isDeserializing;
            }
            private set
            {
                _isDeserializing = value;
            }
        }
        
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
            this.CountryRegionCurrencies.Clear();
            this.StateProvinces.Clear();
        }
        #endregion
        #region Association Fixup
        
        private void FixupCountryRegionCurrencies(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (CountryRegionCurrency item in e.NewItems)
                {
                    item.CountryRegion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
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
                    if (ReferenceEquals(item.CountryRegion, this))
                    {
                        item.CountryRegion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("CountryRegionCurrencies", item);
                        if ((item.ChangeTracker.State != ObjectState.Added))
                        {
                            item.MarkAsDeleted();
                        }
                    }
                    this.ChangeTracker.ObjectStateChanging -= item.HandleCascadeDelete;
                }
            }
        }
        
        private void FixupStateProvinces(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((e.NewItems != null))
            {
                foreach (StateProvince item in e.NewItems)
                {
                    item.CountryRegion = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if ((item.ChangeTracker.ChangeTrackingEnabled == false))
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("StateProvinces", item);
                    }
                }
            }
            if ((e.OldItems != null))
            {
                foreach (StateProvince item in e.OldItems)
                {
                    if (ReferenceEquals(item.CountryRegion, this))
                    {
                        item.CountryRegion = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("StateProvinces", item);
                    }
                }
            }
        }
        #endregion
    }
}
