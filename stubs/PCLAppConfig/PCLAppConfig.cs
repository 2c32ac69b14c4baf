// Stand-in for PCLAppConfig, written from the RalraTix callers alone: the app settings of an
// App.config stream, read by key (null for a missing key) and settable key by key.
using System.Collections.Specialized;
using System.IO;
using System.Xml.Linq;

namespace PCLAppConfig
{
    public static class ConfigurationManager
    {
        public static NameValueCollection AppSettings { get; } = new NameValueCollection();

        /// <summary>
        /// Replaces the settings with the &lt;add key value/&gt; entries under configuration/appSettings.
        /// </summary>
        public static void Initialise(Stream appConfig)
        {
            var settings = XDocument.Load(appConfig).Root?.Element("appSettings");
            lock (AppSettings)
            {
                AppSettings.Clear();
                if (settings == null)
                    return;
                foreach (var add in settings.Elements("add"))
                    AppSettings[(string)add.Attribute("key")] = (string)add.Attribute("value");
            }
        }
    }
}
