namespace Groupdocs.Web.UI.EventHandling
{
    /// <summary>
    /// Receives the events it subscribed to.
    /// </summary>
    public interface IEventSubscriber
    {
        /// <summary>
        /// Handles an event.
        /// </summary>
        /// <param name="evt">The event.</param>
        void HandleEvent(IEvent evt);
    }
}
