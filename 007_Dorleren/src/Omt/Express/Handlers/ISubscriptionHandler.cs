/*
 * Defines the handler that receives subscription service callbacks and passes them on to the UI as
 * .NET events for messages, device and connection changes, downloads, syncs, accounts, updates and
 * charts. Callers can also publish a message container and await the Initialization task.
 */
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.Handlers
{
    public interface ISubscriptionHandler : ISubscriptionServiceCallback
    {
        void Publish(MessageContainer message);
        /// <summary>
        /// Task that callers can await before relying on the handler.
        /// </summary>
        Task Initialization { get; }
        event EventHandler<string> Message;
        event EventHandler<AntStickStatus> AntStickStatusChanged;
        event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;
        event EventHandler<OperationStatusEventArgs> OperationStatus;
        event EventHandler<DeviceChangedEventArgs> DeviceChanged;
        event EventHandler<DeviceConnectionChangedEventArgs> DeviceConnectionChanged;
        event EventHandler<UpdateAvailableEventArgs> UpdateAvailable;
        event EventHandler<SyncCompletedEventArgs> SyncCompleted;
        event EventHandler<SyncStartedEventArgs> SyncStarted;
        event EventHandler<AccountAddedEventArgs> AccountAdded;
        event EventHandler<AccountRemovedEventArgs> AccountRemoved;
        event EventHandler<ChartsFoundEventArgs> ChartsFound;
        event EventHandler<DeviceDetailsFailedEventArgs> DeviceDetailsFailed;
    }
}
