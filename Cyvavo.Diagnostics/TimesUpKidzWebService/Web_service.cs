namespace Cyvavo.Diagnostics.TimesUpKidzWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WebServiceSoap", Namespace="http://vendor.example/")]
    public class WebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback SubmitErrorReportOperationCompleted;
        
        private System.Threading.SendOrPostCallback SubscribeToFreeTrialOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public WebService() {
            this.Url = global::Cyvavo.Diagnostics.Properties.Settings.Default.Cyvavo_Diagnostics_TimesUpKidzWebService_WebService;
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
        
        public event SubmitErrorReportCompletedEventHandler SubmitErrorReportCompleted;
        
        public event SubscribeToFreeTrialCompletedEventHandler SubscribeToFreeTrialCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/SubmitErrorReport", RequestNamespace="http://vendor.example/", ResponseNamespace="http://vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubmitErrorReport([System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] bytes) {
            object[] results = this.Invoke("SubmitErrorReport", new object[] {
                        bytes});
            return ((bool)(results[0]));
        }
        
        public void SubmitErrorReportAsync(byte[] bytes) {
            this.SubmitErrorReportAsync(bytes, null);
        }
        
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/SubscribeToFreeTrial", RequestNamespace="http://vendor.example/", ResponseNamespace="http://vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool SubscribeToFreeTrial(string email) {
            object[] results = this.Invoke("SubscribeToFreeTrial", new object[] {
                        email});
            return ((bool)(results[0]));
        }
        
        public void SubscribeToFreeTrialAsync(string email) {
            this.SubscribeToFreeTrialAsync(email, null);
        }
        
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
                        && (string.Compare(wsUri.Host, "localHost", global::System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SubmitErrorReportCompletedEventHandler(object sender, SubmitErrorReportCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SubmitErrorReportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SubmitErrorReportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
namespace Cyvavo.Diagnostics.TimesUpKidzWebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SubscribeToFreeTrialCompletedEventHandler(object sender, SubscribeToFreeTrialCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SubscribeToFreeTrialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SubscribeToFreeTrialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
}
