using System.Xml;

namespace Cyvavo.TimeLimits.Administrator
{
	/// <summary>
	/// A program's .config file, as far as the level of its trace listeners' EventTypeFilter:
	/// Verbose when verbose logging is on, Warning otherwise.
	/// </summary>
	public class ConfigurationXmlDocument : XmlDocument
	{
		private const string FilterPath = "/configuration/system.diagnostics//filter[starts-with(@type, 'System.Diagnostics.EventTypeFilter')]";

		public bool HasEventTypeFilter()
		{
			return SelectSingleNode(FilterPath) != null;
		}

		public bool IsVerbose()
		{
			foreach (XmlElement filter in SelectNodes(FilterPath))
				if (filter.GetAttribute("initializeData") != "Verbose")
					return false;
			return true;
		}

		public void SetVerbosity(bool isVerbose)
		{
			foreach (XmlElement filter in SelectNodes(FilterPath))
				filter.SetAttribute("initializeData", isVerbose ? "Verbose" : "Warning");
		}
	}
}
