using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
namespace Cyvavo.TimeLimits.Server.TimesUpKidzWebService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void RegisterProductKeyCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
