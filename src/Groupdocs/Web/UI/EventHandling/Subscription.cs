using System;

namespace Groupdocs.Web.UI.EventHandling
{
    /// <summary>
    /// A subscriber and the type of event it receives.
    /// </summary>
    public sealed class Subscription
    {
        private readonly Type _eventType;
        private readonly IEventSubscriber _subscriber;

        /// <summary>
        /// Initializes a subscription.
        /// </summary>
        /// <param name="eventType">The type of event; events of derived types are delivered too.</param>
        /// <param name="subscriber">The subscriber.</param>
        public Subscription(Type eventType, IEventSubscriber subscriber)
        {
            _eventType = eventType;
            _subscriber = subscriber;
        }

        /// <summary>
        /// Gets the type of event.
        /// </summary>
        public Type GetEventType()
        {
            return _eventType;
        }

        /// <summary>
        /// Gets the subscriber.
        /// </summary>
        public IEventSubscriber GetSubscriber()
        {
            return _subscriber;
        }
    }
}
