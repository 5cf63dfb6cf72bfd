#pragma warning disable 1591

namespace Cyvavo.TimeLimits.DiagnosticsClient.TimesUpKidzWebService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebServiceSoap", Namespace="http://parental-timer.example/")]
    public partial class WebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SubmitErrorReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback SubscribeToFreeTrialOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public WebService() {
            this.Url = global::Cyvavo.TimeLimits.DiagnosticsClient.Properties.Settings.Default.Diagnostics_TimesUpKidzWebService_WebService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event SubmitErrorReportCompletedEventHandler SubmitErrorReportCompleted;
        
        /// <remarks/>
        public event SubscribeToFreeTrialCompletedEventHandler SubscribeToFreeTrialCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://parental-timer.example/SubmitErrorReport", RequestNamespace="http://parental-timer.example/", ResponseNamespace="http://parental-timer.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubmitErrorReport([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bytes) {
            object[] results = this.Invoke("SubmitErrorReport", new object[] {
                        bytes});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SubmitErrorReportAsync(byte[] bytes) {
            this.SubmitErrorReportAsync(bytes, null);
        }
        
        /// <remarks/>
        public void SubmitErrorReportAsync(byte[] bytes, object userState) {
            if ((this.SubmitErrorReportOperationCompleted == null)) {
                this.SubmitErrorReportOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubmitErrorReportOperationCompleted);
            }
            this.InvokeAsync("SubmitErrorReport", new object[] {
                        bytes}, this.SubmitErrorReportOperationCompleted, userState);
        }
        
        private void OnSubmitErrorReportOperationCompleted(object arg) {
            if ((this.SubmitErrorReportCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubmitErrorReportCompleted(this, new SubmitErrorReportCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://parental-timer.example/SubscribeToFreeTrial", RequestNamespace="http://parental-timer.example/", ResponseNamespace="http://parental-timer.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubscribeToFreeTrial(string email) {
            object[] results = this.Invoke("SubscribeToFreeTrial", new object[] {
                        email});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public void SubscribeToFreeTrialAsync(string email) {
            this.SubscribeToFreeTrialAsync(email, null);
        }
        
        /// <remarks/>
        public void SubscribeToFreeTrialAsync(string email, object userState) {
            if ((this.SubscribeToFreeTrialOperationCompleted == null)) {
                this.SubscribeToFreeTrialOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSubscribeToFreeTrialOperationCompleted);
            }
            this.InvokeAsync("SubscribeToFreeTrial", new object[] {
                        email}, this.SubscribeToFreeTrialOperationCompleted, userState);
        }
        
        private void OnSubscribeToFreeTrialOperationCompleted(object arg) {
            if ((this.SubscribeToFreeTrialCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SubscribeToFreeTrialCompleted(this, new SubscribeToFreeTrialCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SubmitErrorReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SubmitErrorReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class SubscribeToFreeTrialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SubscribeToFreeTrialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
