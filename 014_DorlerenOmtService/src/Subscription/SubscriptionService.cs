using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Dorleren.Omt.Service.Shared;
using NLog;

namespace Dorleren.Omt.Service.Subscription
{
    /// <summary>
    /// One shared instance serves all calls concurrently, so the callback list is guarded by
    /// m_lock.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ErrorHandlerBehavior(typeof(ErrorHandler))]
    public class SubscriptionService : ISubscriptionService, IMessagePublisher
    {
        private readonly List<ISubscriptionServiceCallback> m_serviceCallbacks = new List<ISubscriptionServiceCallback>();
        private readonly object m_lock = new object();
        private readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The messages that the service publishes in process and that have a MessageType reach the subscribers too.
        /// </summary>
        public SubscriptionService(ISubService subService)
        {
            subService.Subscribe<IMessage>(message =>
            {
                var container = MessageContainer.From(message);
                if (container != null)
                    Publish(container);
            });
        }

        /// <summary>
        /// Delivers the message to every subscriber; a failing callback is logged and skipped so
        /// the rest still receive it.
        /// </summary>
        public void Publish(MessageContainer message)
        {
            var observersCopy = default(List<ISubscriptionServiceCallback>);

            lock (m_lock)
            {
                // Snapshot under the lock so callbacks run outside it and may subscribe or
                // unsubscribe meanwhile.
                observersCopy = m_serviceCallbacks.ToList();
            }

            foreach (var observer in observersCopy)
            {
                try
                {
                    observer.OnMessage(message);
                }
                catch (Exception ex)
                {
                    Logger.Error("Couldn't connect to callback channel.", ex);
                }
            }
        }

        /// <summary>
        /// In process the client is kept as given; called over WCF, the caller's callback channel
        /// is kept instead, since the client object itself does not travel.
        /// </summary>
        public void Subscribe(ISubscriptionServiceCallback client)
        {
            client = OperationContext.Current?.GetCallbackChannel<ISubscriptionServiceCallback>() ?? client;
            lock (m_lock)
            {
                // Duplicate subscriptions are ignored, so each client gets each message once.
                if (!m_serviceCallbacks.Contains(client))
                {
                    m_serviceCallbacks.Add(client);
                }
            }
        }

        public void Unsubscribe(ISubscriptionServiceCallback client)
        {
            lock (m_lock)
            {
                // Removing a client that never subscribed does nothing.
                m_serviceCallbacks.Remove(client);
            }
        }
    }
}
