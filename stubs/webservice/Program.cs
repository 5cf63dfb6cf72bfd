// Stand-in for the vendor's SOAP web service (webservice.asmx), on this machine only:
// http://localhost:8731/webservice.asmx by default (first argument: another port). It answers
// the operations the programs call. SubmitErrorReport stores the bytes it receives, as sent
// (a gzip file), in the folder named by the second argument (default ./received-reports) and
// answers true; the others (RegisterProductKey, SubscribeToFreeTrial, ...) print what they got
// and answer true where a result is expected.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace Cyvavo.TimeLimits.Stubs.WebService
{
	static class Program
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
			string folder = Path.GetFullPath(args.Length > 1 ? args[1] : "received-reports");
			Directory.CreateDirectory(folder);
			var listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
			listener.Start();
			Console.WriteLine("web service stand-in: listening on http://localhost:{0}/webservice.asmx, reports go to {1}", port, folder);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context, folder);
				}
				catch (Exception e)
				{
					Console.WriteLine("web service stand-in: {0}", e.Message);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
			}
		}

		static void Answer(HttpListenerContext context, string folder)
		{
			XDocument request;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				request = XDocument.Load(reader);
			XElement operation = request.Root.Element(Soap + "Body").Elements().First();
			XNamespace ns = operation.Name.Namespace;
			string name = operation.Name.LocalName;
			object result = true;

			if (name == "SubmitErrorReport")
			{
				byte[] bytes = Convert.FromBase64String(operation.Element(ns + "bytes").Value);
				string path = Path.Combine(folder, string.Format("report-{0:yyyyMMdd-HHmmss-fff}.gz", DateTime.UtcNow));
				File.WriteAllBytes(path, bytes);
				Console.WriteLine("web service stand-in: SubmitErrorReport stored {0} bytes in {1}", bytes.Length, path);
			}
			else
			{
				Console.WriteLine("web service stand-in: {0}({1})", name, string.Join(", ", operation.Elements().Select(e => e.Name.LocalName + "=" + e.Value)));
				if (name == "RegisterProductKey" || name.StartsWith("Unsubscribe"))
					result = null;
			}

			var responseElement = new XElement(ns + (name + "Response"));
			if (result != null)
				responseElement.Add(new XElement(ns + (name + "Result"), "true"));
			var response = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", responseElement)));
			byte[] body = Encoding.UTF8.GetBytes(response.ToString(SaveOptions.DisableFormatting));
			context.Response.ContentType = "text/xml; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
