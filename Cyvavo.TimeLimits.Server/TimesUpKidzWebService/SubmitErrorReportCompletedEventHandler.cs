using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Cyvavo.Diagnostics.TimesUpKidzWebService;
namespace Cyvavo.TimeLimits.Server.TimesUpKidzWebService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void SubmitErrorReportCompletedEventHandler(object sender, SubmitErrorReportCompletedEventArgs e);
}
