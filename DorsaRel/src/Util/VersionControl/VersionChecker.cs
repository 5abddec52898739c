using System;
using System.Configuration;
using System.Reflection;
using System.Xml;

namespace DorsaRel.Util.VersionControl
{
    /// <summary>
    /// Reads the latest version from the XML at the VersionCheckerUrl setting, e.g.
    /// &lt;GarbeZo&gt;&lt;Version&gt;1.2.0.0&lt;/Version&gt;&lt;/GarbeZo&gt;, and compares it with this program's version.
    /// </summary>
    public class VersionChecker
    {
        private static Version latestVersion;

        /// <summary>
        /// Leaves no latest version when the XML cannot be read, so checkUpdate then says false.
        /// </summary>
        public static void XmlParser()
        {
            latestVersion = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(ConfigurationManager.AppSettings["VersionCheckerUrl"]);
                latestVersion = new Version(doc.SelectSingleNode("//Version").InnerText.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static bool checkUpdate()
        {
            return latestVersion != null && latestVersion > Assembly.GetExecutingAssembly().GetName().Version;
        }
    }
}
