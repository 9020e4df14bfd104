/*
 * Turns the service's callback messages into typed .NET events. A handler built with a service
 * instance subscribes itself at once. A handler built without one does nothing until Start, which
 * opens a duplex channel named in configuration and subscribes over it. Every incoming message
 * goes through OnMessage to Publish, which reads the message's type code, builds the matching
 * event arguments from the container's fields and raises one event. Initialization holds the task
 * of the latest Start, so callers can await the subscription.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.Handlers
{
    /// <summary>
    /// Receives the service's messages and raises each as a typed event. In the program it
    /// subscribes to the service in the same process; the tray program starts it over the
    /// service's subscription endpoint.
    /// </summary>
    public class SubscriptionHandler : ISubscriptionHandler
    {
        /// <summary>
        /// Endpoint configuration name passed to DuplexChannelFactory; it must equal the name of a
        /// client endpoint in the application's configuration.
        /// </summary>
        private const string SubscriptionEndpoint = "SubscriptionServiceEndpoint";

        /// <summary>
        /// Subscribes to nothing; a handler made this way receives messages only after Start is
        /// called.
        /// </summary>
        public SubscriptionHandler()
        {
        }

        public SubscriptionHandler(ISubscriptionService subscriptionService)
        {
            // Subscribing inside the constructor means messages can arrive before any event
            // handler is attached; those messages raise nothing, because every raise in Publish is
            // null-conditional.
            subscriptionService.Subscribe(this);
        }

        public event EventHandler<string> Message;
        public event EventHandler<AntStickStatus> AntStickStatusChanged;
        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
        public event EventHandler<OperationStatusEventArgs> OperationStatus;
        public event EventHandler<DeviceChangedEventArgs> DeviceChanged;
        public event EventHandler<DeviceConnectionChangedEventArgs> DeviceConnectionChanged;
        public event EventHandler<UpdateAvailableEventArgs> UpdateAvailable;
        public event EventHandler<SyncCompletedEventArgs> SyncCompleted;
        public event EventHandler<SyncStartedEventArgs> SyncStarted;
        public event EventHandler<AccountAddedEventArgs> AccountAdded;
        public event EventHandler<AccountRemovedEventArgs> AccountRemoved;
        public event EventHandler<ChartsFoundEventArgs> ChartsFound;
        public event EventHandler<DeviceDetailsFailedEventArgs> DeviceDetailsFailed;

        /// <summary>
        /// Starts as an already completed task, so awaiting it before Start returns at once; each
        /// Start call replaces it.
        /// </summary>
        public Task Initialization { get; private set; } = Task.CompletedTask;

        /// <summary>Subscribes over the service's subscription endpoint that App.config names.</summary>
        public Task Start()
        {
            // Task.Run keeps channel creation and the Subscribe call off the caller's thread, and
            // any exception they throw ends up in the returned task rather than in Start itself.
            Initialization = Task.Run(() =>
            {
                // Wrapping this handler in the InstanceContext makes it the callback object, so
                // the service's callbacks land in OnMessage on this instance.
                var factory = new DuplexChannelFactory<ISubscriptionService>(new InstanceContext(this), SubscriptionEndpoint);
                // The service keeps this channel's callback, which calls this handler; the handler itself does not travel.
                factory.CreateChannel().Subscribe(null);
            });
            // Returns the same task stored in Initialization, so awaiting either one observes the
            // same outcome.
            return Initialization;
        }

        public void OnMessage(MessageContainer message) => Publish(message);

        public void Publish(MessageContainer message)
        {
            // The container carries the type as a number that is cast to MessageType; a value that
            // matches no case falls out of the switch and raises no event.
            switch ((MessageType)message.MessageType)
            {
                case MessageType.Message:
                    Message?.Invoke(this, message.Message);
                    break;
                case MessageType.Update:
                    // The message's Device and Updates fields are combined into one argument
                    // object; other fields of the container are ignored for this type.
                    UpdateAvailable?.Invoke(this, new UpdateAvailableEventArgs(message.Device, message.Updates));
                    break;
                case MessageType.DownloadProgress:
                    DownloadProgressChanged?.Invoke(this, new DownloadProgressEventArgs(message.Id, message.DownloadProgress));
                    break;
                case MessageType.DeviceChanged:
                    DeviceChanged?.Invoke(this, new DeviceChangedEventArgs(message.Inserted, message.Removed));
                    break;
                case MessageType.AntStickStatusChanged:
                    // The status value is passed as it is, without an EventArgs wrapper, matching
                    // the event's declared type.
                    AntStickStatusChanged?.Invoke(this, message.AntStickStatus);
                    break;
                case MessageType.OperationStatus:
                    OperationStatus?.Invoke(this, new OperationStatusEventArgs(message.OperationStatus));
                    break;
                case MessageType.SyncStarted:
                    SyncStarted?.Invoke(this, new SyncStartedEventArgs(message.Device));
                    break;
                case MessageType.SyncCompleted:
                    // Four container fields go into the event arguments: the device, the boolean
                    // result, the error type and the registration email.
                    SyncCompleted?.Invoke(this, new SyncCompletedEventArgs(message.Device, message.BoolMessage, message.ErrorType, message.RegistrationEmail));
                    break;
                case MessageType.DeviceConnectionChanged:
                    DeviceConnectionChanged?.Invoke(this, new DeviceConnectionChangedEventArgs(message.Attached, message.Detached));
                    break;
                case MessageType.AccountAdded:
                    AccountAdded?.Invoke(this, new AccountAddedEventArgs(message.Account));
                    break;
                case MessageType.AccountRemoved:
                    AccountRemoved?.Invoke(this, new AccountRemovedEventArgs(message.Account));
                    break;
                case MessageType.ChartsFound:
                    ChartsFound?.Invoke(this, new ChartsFoundEventArgs(message.DeviceInfo, message.ChartsResponse));
                    break;
                case MessageType.DeviceDetailsFailed:
                    DeviceDetailsFailed?.Invoke(this, new DeviceDetailsFailedEventArgs(message.DeviceInfo));
                    break;
            }
        }
    }
}
