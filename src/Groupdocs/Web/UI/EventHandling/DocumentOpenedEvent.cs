namespace Groupdocs.Web.UI.EventHandling
{
    /// <summary>
    /// A document was opened in the viewer.
    /// </summary>
    public sealed class DocumentOpenedEvent : IEvent
    {
        /// <summary>
        /// Initializes the event.
        /// </summary>
        /// <param name="path">The document's path in the storage.</param>
        public DocumentOpenedEvent(string path)
        {
        }
    }
}
