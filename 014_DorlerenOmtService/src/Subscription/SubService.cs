/*
 * In-process publish/subscribe hub. Handlers for every message type share one delegate set guarded
 * by a lock, and Publish delivers each message on a thread-pool task. Each publish snapshots the
 * set and tries every handler in turn, calling actions directly and awaiting async handlers, so
 * handlers run one after another and a failing handler is logged without stopping the rest.
 * Publish returns before any handler runs, so callers cannot see completion or errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NLog;

namespace Dorleren.Omt.Service.Subscription
{
    public class SubService : ISubService
    {
        private static readonly Logger             Logger      = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Mixes Action&lt;T&gt; and Func&lt;T, Task&gt; handlers for every T. Delegates compare by
        /// target and method, so subscribing the same handler twice keeps one entry.
        /// </summary>
        private readonly        HashSet<Delegate?> m_delegates = new HashSet<Delegate?>();
        private readonly        object             m_lock      = new object();

        /// <summary>
        /// Invokes all subscribers of the given message, on-demand.
        /// </summary>
        public void Publish<T>( T obj ) where T : class, IMessage {
            Task.Run
                 (
                  async () => {
                      List<Delegate?> delegates;
                      lock ( m_lock )
                          delegates = m_delegates.ToList();

                      foreach ( var d in delegates )
                          try {
                              switch ( d ) {
                                  // Also matches a handler for a base type of T through delegate
                                  // contravariance, so an Action<IMessage> receives every message.
                                  case Action<T> action:
                                      action.Invoke(obj);
                                      break;
                                  case Func<T, Task> func:
                                      await func.Invoke(obj);
                                      break;
                                  // When T is a base type of the published object, matches
                                  // handlers registered for the object's exact runtime type and
                                  // calls them through reflection.
                                  case { } del when del.GetType() == typeof(Action<>).MakeGenericType(obj.GetType()):
                                      del.DynamicInvoke(obj);
                                      break;
                                  case { } del when del.GetType() == typeof(Func<,>).MakeGenericType(obj.GetType(), typeof(Task)): {
                                      var task = (Task) del.DynamicInvoke(obj)!;

                                      // Awaiting here means the next handler starts only after
                                      // this task completes.
                                      await task;

                                      break;
                                  }
                              }
                          }
                          catch ( Exception e ) {
                              // Failures are handled per handler, including faults of awaited
                              // tasks; exceptions thrown inside DynamicInvoke arrive wrapped in
                              // TargetInvocationException.
                              Logger.Warn(e, "Error publishing a subscription service message.");
                          }
                  }
                 );
        }

        public void Subscribe<T>( Action<T> action ) where T : class, IMessage {
            lock ( m_lock )
                m_delegates.Add(action);
        }

        public void SubscribeAsync<T>( Func<T, Task> func ) where T : class, IMessage {
            lock ( m_lock )
                m_delegates.Add(func);
        }

        /// <summary>
        /// Removal relies on delegate equality, so it only works when given a delegate equal to the
        /// one subscribed.
        /// </summary>
        public void Unsubscribe<T>( Action<T> action ) where T : class, IMessage {
            lock ( m_lock )
                m_delegates.Remove(action);
        }

        public void UnsubscribeAsync<T>( Func<T, Task> func ) where T : class, IMessage {
            lock ( m_lock )
                m_delegates.Remove(func);
        }
    }
}
