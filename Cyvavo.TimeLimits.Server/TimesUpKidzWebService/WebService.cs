/*
 * Points the web service proxy at the URL from this program's settings and adds a
 * RegisterProductKey call that returns nothing. It also defines the completion arguments for an
 * asynchronous call whose single result is a boolean.
 */
namespace Cyvavo.TimeLimits.Server.TimesUpKidzWebService {
    /// <summary>
    /// The vendor's web service as the service calls it: the generated proxy of
    /// Cyvavo.Diagnostics, at this program's URL setting, with the operation it adds.
    /// </summary>
    public class WebService : global::Cyvavo.Diagnostics.TimesUpKidzWebService.WebService {
        
        public WebService() {
            // Every new instance takes the URL from application settings, so changing that setting
            // redirects all calls.
            this.Url = global::Cyvavo.TimeLimits.Server.Properties.Settings.Default.Cyvavo_TimeLimits_Server_TimesUpKidzWebService_WebService;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://vendor.example/RegisterProductKey", RequestNamespace="http://vendor.example/", ResponseNamespace="http://vendor.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegisterProductKey(string computerGuid, string build, string serial, string licensedTo) {
            // Invoke's result is ignored because the operation has no return value; its failures
            // come back as exceptions.
            this.Invoke("RegisterProductKey", new object[] {
                        computerGuid,
                        build,
                        serial,
                        licensedTo});
        }
    }
    
    public class SubscribeFreeTrialCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal SubscribeFreeTrialCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                // Throws the stored error if the call failed or was cancelled, before any attempt
                // to read results.
                this.RaiseExceptionIfNecessary();
                // The first and only entry of the response array is cast to bool.
                return ((bool)(this.results[0]));
            }
        }
    }
}
