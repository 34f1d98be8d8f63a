using Groupdocs.Engine.Viewing;

namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Makes the viewer engine.
    /// </summary>
    public interface IViewingServiceCreator
    {
        /// <summary>
        /// Makes the engine over a storage root and its cache folder.
        /// </summary>
        IEditingService GetViewingService(string rootStoragePath, string cachePath);
    }

    /// <summary>
    /// Makes the viewer engine.
    /// </summary>
    public class ViewingServiceCreator : IViewingServiceCreator
    {
        /// <inheritdoc />
        public IEditingService GetViewingService(string rootStoragePath, string cachePath)
        {
            return new EditingService(rootStoragePath, cachePath);
        }
    }
}
