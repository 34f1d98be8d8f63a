using System.Threading;
using System.Web;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Counts the views of an unlicensed viewer.
    /// </summary>
    public interface IViewCounter
    {
        /// <summary>
        /// Tells whether one more view is allowed.
        /// </summary>
        bool IsViewCountAllowed();
    }

    /// <summary>
    /// Counts the views of an unlicensed viewer in this process: a request counts once however
    /// often it asks, and views past <see cref="MaxViews"/> are not allowed.
    /// </summary>
    public class ViewCounter : IViewCounter
    {
        /// <summary>
        /// The views an unlicensed viewer allows.
        /// </summary>
        public const int MaxViews = 100;

        private static readonly object CountedKey = new object();
        private static int s_views;

        /// <inheritdoc />
        public bool IsViewCountAllowed()
        {
            HttpContext context = HttpContext.Current;
            object views = context == null ? null : context.Items[CountedKey];
            if (views == null)
            {
                views = Interlocked.Increment(ref s_views);
                if (context != null)
                {
                    context.Items[CountedKey] = views;
                }
            }

            return (int)views <= MaxViews;
        }
    }
}
