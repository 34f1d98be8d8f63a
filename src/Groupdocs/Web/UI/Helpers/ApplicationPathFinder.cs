using System;
using System.Web;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Finds the address the application is reached at.
    /// </summary>
    public interface IApplicationPathFinder
    {
        /// <summary>
        /// Gets scheme, host and port of the current request, without the application's folder.
        /// </summary>
        string GetApplicationHost();
    }

    /// <summary>
    /// Finds the address from the current request.
    /// </summary>
    public class ApplicationPathFinder : IApplicationPathFinder
    {
        /// <inheritdoc />
        public string GetApplicationHost()
        {
            return HttpContext.Current.Request.Url.GetLeftPart(UriPartial.Authority);
        }
    }
}
