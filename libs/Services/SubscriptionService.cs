using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Services
{
    /// <summary>
    /// A message passed between the parts of the program through ISubscriptionService.
    /// </summary>
    public interface IMessage
    {
    }

    /// <summary>
    /// In-process publish and subscribe by message type.
    /// </summary>
    public interface ISubscriptionService
    {
        void Subscribe<T>(Action<T> handler) where T : IMessage;

        void Subscribe<T>(Func<T, Task> handler) where T : IMessage;

        void Unsubscribe<T>(Action<T> handler) where T : IMessage;

        void Unsubscribe<T>(Func<T, Task> handler) where T : IMessage;

        void Publish<T>(T message) where T : IMessage;
    }

    public class SubscriptionService : ISubscriptionService
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly List<(Type Type, Delegate Handler)> _handlers = new List<(Type, Delegate)>();
        private readonly object _lock = new object();

        public void Subscribe<T>(Action<T> handler) where T : IMessage => Add(typeof(T), handler);

        public void Subscribe<T>(Func<T, Task> handler) where T : IMessage => Add(typeof(T), handler);

        public void Unsubscribe<T>(Action<T> handler) where T : IMessage => Remove(typeof(T), handler);

        public void Unsubscribe<T>(Func<T, Task> handler) where T : IMessage => Remove(typeof(T), handler);

        /// <summary>
        /// Hands the message to every handler of its type, in the order they subscribed; a handler
        /// that throws is logged and the others still get the message. Asynchronous handlers are
        /// started and not awaited.
        /// </summary>
        public void Publish<T>(T message) where T : IMessage
        {
            List<Delegate> handlers;
            lock (_lock)
            {
                handlers = _handlers.Where(h => h.Type.IsInstanceOfType(message)).Select(h => h.Handler).ToList();
            }

            foreach (var handler in handlers)
            {
                try
                {
                    if (handler.DynamicInvoke(message) is Task task)
                    {
                        task.ContinueWith(t => Logger.Error(t.Exception, $"Handler of {typeof(T).Name} failed"), TaskContinuationOptions.OnlyOnFaulted);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex.InnerException ?? ex, $"Handler of {typeof(T).Name} failed");
                }
            }
        }

        private void Add(Type type, Delegate handler)
        {
            lock (_lock)
            {
                _handlers.Add((type, handler));
            }
        }

        private void Remove(Type type, Delegate handler)
        {
            lock (_lock)
            {
                _handlers.Remove((type, handler));
            }
        }
    }
}
