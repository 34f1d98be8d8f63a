// Stand-in for the platform's Groupdocs.Core.Application settings: the application's appSettings.
using System.Configuration;

namespace Groupdocs.Core.Application
{
    /// <summary>
    /// Reads the application's settings.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// Gets a setting, or defaultValue when it is absent.
        /// </summary>
        public static string GetValue(string key, string defaultValue)
        {
            return ConfigurationManager.AppSettings[key] ?? defaultValue;
        }
    }
}
