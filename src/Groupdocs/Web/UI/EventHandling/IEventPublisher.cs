namespace Groupdocs.Web.UI.EventHandling
{
    /// <summary>
    /// Delivers events to their subscribers.
    /// </summary>
    public interface IEventPublisher
    {
        /// <summary>
        /// Delivers an event to the subscribers of its type.
        /// </summary>
        /// <param name="evt">The event.</param>
        void Publish(IEvent evt);
    }
}
