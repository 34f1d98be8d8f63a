// Stand-in for the platform's Groupdocs.Core.Application settings: the application's appSettings,
// over which the start may set values.
using System.Collections.Generic;
using System.Configuration;

namespace Groupdocs.Core.Application
{
    /// <summary>
    /// Reads the application's settings.
    /// </summary>
    public static class AppConfig
    {
        private static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();

        /// <summary>
        /// Gets a setting, or defaultValue when it is absent.
        /// </summary>
        public static string GetValue(string key, string defaultValue)
        {
            lock (s_values)
            {
                string value;
                return s_values.TryGetValue(key, out value) ? value : ConfigurationManager.AppSettings[key] ?? defaultValue;
            }
        }

        /// <summary>
        /// Sets a setting for this process, over the one in the configuration file.
        /// </summary>
        public static void SetValue(string key, string value)
        {
            lock (s_values)
            {
                s_values[key] = value;
            }
        }
    }
}
