// Stand-in for System.Web.Optimization (not served here): a transform of a bundle's combined
// content, and what it works on.
namespace System.Web.Optimization
{
    /// <summary>
    /// Changes the combined content of a bundle.
    /// </summary>
    public interface IBundleTransform
    {
        /// <summary>
        /// Changes the response's content or content type.
        /// </summary>
        void Process(BundleContext context, BundleResponse response);
    }

    /// <summary>
    /// The request a bundle is built for.
    /// </summary>
    public class BundleContext
    {
        /// <summary>
        /// Initializes a context.
        /// </summary>
        /// <param name="context">The request.</param>
        public BundleContext(HttpContextBase context)
        {
            HttpContext = context;
        }

        /// <summary>
        /// Gets the request.
        /// </summary>
        public HttpContextBase HttpContext { get; private set; }
    }

    /// <summary>
    /// The combined content of a bundle and its content type.
    /// </summary>
    public class BundleResponse
    {
        /// <summary>
        /// Gets or sets the content.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the content type.
        /// </summary>
        public string ContentType { get; set; }
    }
}
