namespace EntitiesLayer
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Linq;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// Business entity
    /// </summary>
    [DataContract(IsReference=true)]
    [KnownType(typeof(Currency))]
    [KnownType(typeof(CountryRegion))]
    public class CountryRegionCurrency : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanged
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
                    if (!IsDeserializing)
                    {
                        if ((this.CountryRegion != null))
                        {
                            if ((this.CountryRegion.CountryRegionCode != value))
                            {
                                this.CountryRegion = null;
                            }
                        }
                    }
                    this._countryRegionCode = value;
                    this.OnPropertyChanged("CountryRegionCode");
                }
            }
        }
        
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property \'CurrencyCode\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    if (!IsDeserializing)
                    {
                        if ((this.Currency != null))
                        {
                            if ((this.Currency.CurrencyCode != value))
                            {
                                this.Currency = null;
                            }
                        }
                    }
                    this._currencyCode = value;
                    this.OnPropertyChanged("CurrencyCode");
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
        
        private CountryRegion _countryRegion;
        [DataMember()]
        public CountryRegion CountryRegion
        {
            get
            {
                return this._countryRegion;
            }
            set
            {
                if ((object.ReferenceEquals(this._countryRegion, value) == false))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && (value != null))
                    {
                        if ((this.CountryRegionCode != value.CountryRegionCode))
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    CountryRegion previousValue = this._countryRegion;
                    this._countryRegion = value;
                    this.FixupCountryRegion(previousValue);
                    this.OnNavigationPropertyChanged("CountryRegion");
                }
            }
        }
        
        private Currency _currency;
        [DataMember()]
        public Currency Currency
        {
            get
            {
                return this._currency;
            }
            set
            {
                if ((object.ReferenceEquals(this._currency, value) == false))
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added && (value != null))
                    {
                        if ((this.CurrencyCode != value.CurrencyCode))
                        {
                            throw new InvalidOperationException("The principal end of an identifying relationship can only be changed when the dependent end is in the Added state.");
                        }
                    }
                    Currency previousValue = this._currency;
                    this._currency = value;
                    this.FixupCurrency(previousValue);
                    this.OnNavigationPropertyChanged("Currency");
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
                this.MarkAsDeleted();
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
            this.CountryRegion = null;
            this.Currency = null;
        }
        #endregion
        #region Association Fixup
        
        private void FixupCountryRegion(CountryRegion previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.CountryRegionCurrencies.Contains(this))
                {
                    previousValue.CountryRegionCurrencies.Remove(this);
                }
            }
            if ((this.CountryRegion != null))
            {
                if ((this.CountryRegion.CountryRegionCurrencies.Contains(this) == false))
                {
                    this.CountryRegion.CountryRegionCurrencies.Add(this);
                }
                this.CountryRegionCode = this.CountryRegion.CountryRegionCode;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("CountryRegion")
                            && (ChangeTracker.OriginalValues["CountryRegion"] == this.CountryRegion))
                {
                    ChangeTracker.OriginalValues.Remove("CountryRegion");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("CountryRegion", previousValue);
                }
                if (((this.CountryRegion != null) 
                            && (this.CountryRegion.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.CountryRegion.StartTracking();
                }
            }
        }
        
        private void FixupCurrency(Currency previousValue)
        {
            if (this.IsDeserializing)
            {
                return;
            }
            if ((previousValue != null))
            {
                if (previousValue.CountryRegionCurrencies.Contains(this))
                {
                    previousValue.CountryRegionCurrencies.Remove(this);
                }
            }
            if ((this.Currency != null))
            {
                if ((this.Currency.CountryRegionCurrencies.Contains(this) == false))
                {
                    this.Currency.CountryRegionCurrencies.Add(this);
                }
                this.CurrencyCode = this.Currency.CurrencyCode;
            }
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Currency")
                            && (ChangeTracker.OriginalValues["Currency"] == this.Currency))
                {
                    ChangeTracker.OriginalValues.Remove("Currency");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Currency", previousValue);
                }
                if (((this.Currency != null) 
                            && (this.Currency.ChangeTracker.ChangeTrackingEnabled == false)))
                {
                    this.Currency.StartTracking();
                }
            }
        }
        #endregion
    }
}
