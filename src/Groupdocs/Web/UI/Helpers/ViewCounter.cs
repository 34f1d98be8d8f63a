using System;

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
    /// Counts the views of an unlicensed viewer.
    /// </summary>
    public class ViewCounter : IViewCounter
    {
        /// <inheritdoc />
        public bool IsViewCountAllowed()
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
