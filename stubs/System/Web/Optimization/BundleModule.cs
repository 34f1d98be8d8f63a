// Stand-in for System.Web.Optimization (not served here): the module that answers a bundle's URL
// with the bundle's response.
using System.Web.Optimization;

[assembly: System.Web.PreApplicationStartMethod(typeof(BundleModule), "Register")]

namespace System.Web.Optimization
{
    /// <summary>
    /// Hands a request whose path is a bundle's to a handler writing the bundle's response.
    /// </summary>
    public sealed class BundleModule : IHttpModule
    {
        /// <summary>
        /// Registers the module with ASP.NET; called before the application starts.
        /// </summary>
        public static void Register()
        {
            HttpApplication.RegisterModule(typeof(BundleModule));
        }

        /// <inheritdoc />
        public void Init(HttpApplication context)
        {
            context.PostResolveRequestCache += (sender, e) =>
            {
                HttpContext http = ((HttpApplication)sender).Context;
                Bundle bundle = BundleTable.Bundles.GetBundleFor(http.Request.AppRelativeCurrentExecutionFilePath);
                if (bundle != null)
                {
                    http.RemapHandler(new BundleHandler(bundle));
                }
            };
        }

        /// <inheritdoc />
        public void Dispose()
        {
        }

        /// <summary>
        /// Writes a bundle's response.
        /// </summary>
        private sealed class BundleHandler : IHttpHandler
        {
            private readonly Bundle bundle;

            public BundleHandler(Bundle bundle)
            {
                this.bundle = bundle;
            }

            public bool IsReusable
            {
                get { return false; }
            }

            public void ProcessRequest(HttpContext context)
            {
                BundleResponse response = bundle.GenerateBundleResponse(new BundleContext(new HttpContextWrapper(context)));
                context.Response.ContentType = response.ContentType;
                context.Response.Write(response.Content);
            }
        }
    }
}
