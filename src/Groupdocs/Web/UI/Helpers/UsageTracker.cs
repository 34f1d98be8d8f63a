namespace Groupdocs.Web.UI.Helpers
{
    /// <summary>
    /// Tracks the viewer's use.
    /// </summary>
    public interface IUsageTracker
    {
    }

    /// <summary>
    /// Tracks nothing: this build sends no usage anywhere.
    /// </summary>
    public class UsageTracker : IUsageTracker
    {
    }
}
