namespace Groupdocs.Web.UI.EventHandling
{
    /// <summary>
    /// Something that happened, delivered to the subscribers of its type.
    /// </summary>
    public interface IEvent
    {
    }
}
