/*
 * Runs an XSLT stylesheet, held as resource text, over an XHTML string and returns the transformed
 * markup. Every "platformname" in the stylesheet text is first replaced with the given platform,
 * then the stylesheet is compiled. Empty title and style elements are removed from the output
 * afterwards.
 */
using System;
using System.Xml.Xsl;
using System.Xml;
using Cyvavo.TimeLimits.Administrator.Properties;
using System.IO;

namespace Cyvavo.TimeLimits.Administrator
{
    public class HtmlUtility
    {
        public string RemovePlatform(string platform, string html)
        {
            XmlDocument xsltDoc = new XmlDocument();
            // LoadXml throws an XmlException if the substituted text is not well-formed XML, for
            // example when the platform string holds '<' or '&'.
            xsltDoc.LoadXml(Resources.RemovePlatform.Replace("platformname", platform));

            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(xsltDoc);

            XmlDocument doc = new XmlDocument();
            // With no resolver set, external entities and DTDs are not fetched while the HTML
            // loads.
            doc.XmlResolver = null;
            // Strip the external DTD reference so the document loads without fetching it.
            doc.LoadXml(html.Replace("http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd", string.Empty));

            string result;
            using (StringWriter sw = new StringWriter())
            {
                transform.Transform(doc, null, sw);
                result = sw.ToString();
            }

            // Last-minute hacking to fix the resultant weirdnesses
            result = result.Replace("<title />", string.Empty);
            result = result.Replace("<style type=\"text/css\" />", string.Empty);

            return result;
        }
    }
}
