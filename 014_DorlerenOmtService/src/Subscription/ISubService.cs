/*
 * Publish-subscribe hub keyed by message type T, limited to classes implementing IMessage.
 * Synchronous and asynchronous handlers are added and removed through separate methods.
 */
namespace Dorleren.Omt.Service.Subscription
{
    using System;
    using System.Threading.Tasks;

    public interface ISubService
    {
        void Publish<T>(T obj) where T : class, IMessage;
        void Subscribe<T>(Action<T> action) where T : class, IMessage;
        void SubscribeAsync<T>(Func<T, Task> func) where T : class, IMessage;
        void Unsubscribe<T>(Action<T> action) where T : class, IMessage;
        void UnsubscribeAsync<T>(Func<T, Task> func) where T : class, IMessage;
    }
}
