namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Filters the content the viewer serves.
    /// </summary>
    public interface IContentFilter
    {
    }

    /// <summary>
    /// Filters nothing.
    /// </summary>
    public class ContentFilter : IContentFilter
    {
    }
}
