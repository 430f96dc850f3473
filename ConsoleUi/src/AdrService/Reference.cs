namespace ConsoleUi.AdrService {
    using System.Diagnostics;
    using System.ServiceModel;
    using System;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AdrService.IAddressService")]
    public interface IAddressService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressService/GetAddresses", ReplyAction="http://tempuri.org/IAddressService/GetAddressesResponse")]
        EntitiesLayer.Address[] GetAddresses();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAddressService/GetAddresses", ReplyAction="http://tempuri.org/IAddressService/GetAddressesResponse")]
        System.IAsyncResult BeginGetAddresses(System.AsyncCallback callback, object asyncState);
        
        EntitiesLayer.Address[] EndGetAddresses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAddressService/UpdateAddress", ReplyAction="http://tempuri.org/IAddressService/UpdateAddressResponse")]
        void UpdateAddress(EntitiesLayer.Address adrObject);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAddressService/UpdateAddress", ReplyAction="http://tempuri.org/IAddressService/UpdateAddressResponse")]
        System.IAsyncResult BeginUpdateAddress(EntitiesLayer.Address adrObject, System.AsyncCallback callback, object asyncState);
        
        void EndUpdateAddress(System.IAsyncResult result);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetAddressesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetAddressesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public EntitiesLayer.Address[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((EntitiesLayer.Address[])(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AddressServiceClient : System.ServiceModel.ClientBase<IAddressService>, IAddressService {
        
        private BeginOperationDelegate onBeginGetAddressesDelegate;
        
        private EndOperationDelegate onEndGetAddressesDelegate;
        
        private System.Threading.SendOrPostCallback onGetAddressesCompletedDelegate;
        
        private BeginOperationDelegate onBeginUpdateAddressDelegate;
        
        private EndOperationDelegate onEndUpdateAddressDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateAddressCompletedDelegate;
        
        public AddressServiceClient() {
        }
        
        public AddressServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AddressServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AddressServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AddressServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <remarks/>
        public event System.EventHandler<GetAddressesCompletedEventArgs> GetAddressesCompleted;

        /// <remarks/>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateAddressCompleted;
        
        public EntitiesLayer.Address[] GetAddresses() {
            return base.Channel.GetAddresses();
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAddresses(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAddresses(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public EntitiesLayer.Address[] EndGetAddresses(System.IAsyncResult result) {
            return base.Channel.EndGetAddresses(result);
        }
        
        private System.IAsyncResult OnBeginGetAddresses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetAddresses(callback, asyncState);
        }
        
        private object[] OnEndGetAddresses(System.IAsyncResult result) {
            EntitiesLayer.Address[] retVal = this.EndGetAddresses(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAddressesCompleted(object state) {
            if ((this.GetAddressesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAddressesCompleted(this, new GetAddressesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAddressesAsync() {
            this.GetAddressesAsync(null);
        }
        
        /// <remarks/>
        public void GetAddressesAsync(object userState) {
            if ((this.onBeginGetAddressesDelegate == null)) {
                this.onBeginGetAddressesDelegate = new BeginOperationDelegate(this.OnBeginGetAddresses);
            }
            if ((this.onEndGetAddressesDelegate == null)) {
                this.onEndGetAddressesDelegate = new EndOperationDelegate(this.OnEndGetAddresses);
            }
            if ((this.onGetAddressesCompletedDelegate == null)) {
                this.onGetAddressesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAddressesCompleted);
            }
            base.InvokeAsync(this.onBeginGetAddressesDelegate, null, this.onEndGetAddressesDelegate, this.onGetAddressesCompletedDelegate, userState);
        }
        
        public void UpdateAddress(EntitiesLayer.Address adrObject) {
            base.Channel.UpdateAddress(adrObject);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateAddress(EntitiesLayer.Address adrObject, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateAddress(adrObject, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUpdateAddress(System.IAsyncResult result) {
            base.Channel.EndUpdateAddress(result);
        }
        
        private System.IAsyncResult OnBeginUpdateAddress(object[] inValues, System.AsyncCallback callback, object asyncState) {
            EntitiesLayer.Address adrObject = ((EntitiesLayer.Address)(inValues[0]));
            return this.BeginUpdateAddress(adrObject, callback, asyncState);
        }
        
        private object[] OnEndUpdateAddress(System.IAsyncResult result) {
            this.EndUpdateAddress(result);
            return null;
        }
        
        private void OnUpdateAddressCompleted(object state) {
            if ((this.UpdateAddressCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateAddressCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void UpdateAddressAsync(EntitiesLayer.Address adrObject) {
            this.UpdateAddressAsync(adrObject, null);
        }
        
        /// <remarks/>
        public void UpdateAddressAsync(EntitiesLayer.Address adrObject, object userState) {
            if ((this.onBeginUpdateAddressDelegate == null)) {
                this.onBeginUpdateAddressDelegate = new BeginOperationDelegate(this.OnBeginUpdateAddress);
            }
            if ((this.onEndUpdateAddressDelegate == null)) {
                this.onEndUpdateAddressDelegate = new EndOperationDelegate(this.OnEndUpdateAddress);
            }
            if ((this.onUpdateAddressCompletedDelegate == null)) {
                this.onUpdateAddressCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateAddressCompleted);
            }
            base.InvokeAsync(this.onBeginUpdateAddressDelegate, new object[] {
                        adrObject}, this.onEndUpdateAddressDelegate, this.onUpdateAddressCompletedDelegate, userState);
        }
    }
}
