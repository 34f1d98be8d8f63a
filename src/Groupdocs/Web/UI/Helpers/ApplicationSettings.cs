using System;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Applies the application's settings to the document components.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Configures the document components.
        /// </summary>
        public void ConfigureAspose(bool value)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
