using System;
using System.Collections.Generic;
using System.Web;
using Groupdocs.Web.UI.EventHandling;

/// <summary>
/// Dispatches events to the subscribed handlers.
/// </summary>
internal sealed class EventDispatcher : IEventPublisher
{
    /// <summary>
    /// The subscriptions used when no application state is available.
    /// </summary>
    private List<Subscription> _subscriptions;

    /// <summary>
    /// Guards the subscription lists, which requests share.
    /// </summary>
    private static readonly object SyncRoot = new object();

    /// <summary>
    /// Gets the subscriptions.
    /// </summary>
    /// <returns>
    /// The subscriptions.
    /// </returns>
    public List<Subscription> GetSubscriptions()
    {
        return this._subscriptions;
    }

    /// <summary>
    /// Sets the subscriptions.
    /// </summary>
    /// <param name="value">
    /// The value.
    /// </param>
    public void SetSubscriptions(List<Subscription> value)
    {
        this._subscriptions = value;
    }

    /// <summary>
    /// Subscribes the specified subscriber to events of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">
    /// Type of event.
    /// </typeparam>
    /// <param name="subscriber">
    /// The subscriber.
    /// </param>
    public void Subscribe<T>(IEventSubscriber subscriber) where T : IEvent
    {
        List<Subscription> subscriptions;
        HttpContext context = HttpContext.Current;
        // Outside an HTTP request nothing is recorded; the subscription is dropped without an
        // error.
        if (context == null)
        {
            return;
        }

        HttpApplicationState application = context.Application;
        lock (SyncRoot)
        {
            if (application == null)
            {
                subscriptions = this._subscriptions;
            }
            else
            {
                // Subscriptions kept in application state are shared by all requests and sessions
                // of the application.
                subscriptions = (List<Subscription>)application[StringTable.GetString(1286912138)];
            }

            if (subscriptions == null)
            {
                subscriptions = new List<Subscription>();
                if (application == null)
                {
                    this._subscriptions = subscriptions;
                }
                else
                {
                    application[StringTable.GetString(1286912138)] = subscriptions;
                }
            }

            // Duplicates are not filtered, so subscribing twice delivers each event twice.
            subscriptions.Add(new Subscription(typeof(T), subscriber));
        }
    }

    /// <summary>
    /// Publishes the specified event to the matching subscribers.
    /// </summary>
    /// <param name="evt">
    /// The event.
    /// </param>
    public void Publish(IEvent evt)
    {
        List<Subscription> subscriptions;
        HttpContext context = HttpContext.Current;
        if (context == null)
        {
            // Without a request, publishing uses the list given to SetSubscriptions.
            subscriptions = this._subscriptions;
        }
        else
        {
            HttpApplicationState application = context.Application;
            if (application == null)
            {
                subscriptions = this._subscriptions;
            }
            else
            {
                subscriptions = (List<Subscription>)application[StringTable.GetString(1286912138)];
            }
        }

        if (subscriptions != null)
        {
            Type eventType = evt.GetType();
            Subscription[] current;
            lock (SyncRoot)
            {
                current = subscriptions.ToArray();
            }

            foreach (Subscription subscription in current)
            {
                // IsAssignableFrom lets a subscription to a base type or interface receive every
                // derived event.
                if (subscription.GetEventType().IsAssignableFrom(eventType))
                {
                    // Handlers run in subscription order; an exception from one stops delivery to
                    // the rest.
                    subscription.GetSubscriber().HandleEvent(evt);
                }
            }
        }
    }
}
