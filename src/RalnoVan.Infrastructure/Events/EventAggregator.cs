using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>Hands events between modules that do not know each other.</summary>
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : EventBase, new();
    }

    /// <summary>Identifies one subscription, for Unsubscribe.</summary>
    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
    }

    /// <summary>An event with a payload: subscribers get every payload published until they unsubscribe.</summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// A token identifies one subscription, so subscribing the same action twice gives two
        /// entries, each called on every publish.
        /// </summary>
        private readonly List<KeyValuePair<SubscriptionToken, Action<TPayload>>> _subscribers = new List<KeyValuePair<SubscriptionToken, Action<TPayload>>>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            var token = new SubscriptionToken();
            lock (_subscribers)
                _subscribers.Add(new KeyValuePair<SubscriptionToken, Action<TPayload>>(token, action));
            return token;
        }

        /// <summary>
        /// Tokens are compared by reference. Only the token Subscribe returned removes its entry;
        /// an unknown token does nothing.
        /// </summary>
        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscribers)
                _subscribers.RemoveAll(s => s.Key == token);
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] actions;
            // The list is copied under the lock and the handlers are called outside it, so a
            // handler may subscribe or unsubscribe. One removed during a publish still gets that
            // payload, and a handler that throws stops the rest.
            lock (_subscribers)
                actions = _subscribers.Select(s => s.Value).ToArray();
            foreach (var action in actions)
                action(payload);
        }
    }

    [Export(typeof(IEventAggregator))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                // One instance per event type, made on first request, so every publisher and
                // subscriber of a type shares it.
                if (!_events.TryGetValue(typeof(TEvent), out EventBase existing))
                    _events[typeof(TEvent)] = existing = new TEvent();
                return (TEvent)existing;
            }
        }
    }

    /// <summary>The Shell's File → Open: the path of the capture file to open.</summary>
    public class OpenFileEvent : PubSubEvent<string>
    {
    }
}

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>A capture file has been parsed: the packet container holds its packets (payload: the file).</summary>
    public class PacketsReadyEvent : PubSubEvent<string>
    {
    }

    /// <summary>What the user must be told, such as why a file was refused or an export can't start: the Shell shows it.</summary>
    public class UserMessageEvent : PubSubEvent<string>
    {
    }
}
