/*
 * Holds the event argument types that carry device, sync, update, download, account and chart news
 * to handlers. Each type stores its constructor arguments as they are, in get-only properties,
 * with no copying or null checks. A sequence passed in as a lazy query therefore runs again each
 * time a handler enumerates it, and it sees later changes to its source.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Express.Handlers
{
    /// <summary>Devices that were plugged in or taken out.</summary>
    public class DeviceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Either sequence may be a different type: inserted devices carry full details, removed
        /// ones only their identifying info.
        /// </summary>
        public DeviceChangedEventArgs(IEnumerable<IDetailedDevice> insertedDevices, IEnumerable<IDeviceInfo> removedDevices)
        {
            InsertedDevices = insertedDevices;
            RemovedDevices = removedDevices;
        }

        public IEnumerable<IDetailedDevice> InsertedDevices { get; }

        public IEnumerable<IDeviceInfo> RemovedDevices { get; }
    }

    /// <summary>Mount points of devices that were attached or detached.</summary>
    public class DeviceConnectionChangedEventArgs : EventArgs
    {
        public DeviceConnectionChangedEventArgs(IEnumerable<IDeviceInfo> attached, IEnumerable<IDeviceInfo> detached)
        {
            Attached = attached;
            Detached = detached;
        }

        public IEnumerable<IDeviceInfo> Attached { get; }

        public IEnumerable<IDeviceInfo> Detached { get; }
    }

    /// <summary>Updates that were found for a device.</summary>
    public class UpdateAvailableEventArgs : EventArgs
    {
        public UpdateAvailableEventArgs(IDevice device, IEnumerable<IUpdate> updates)
        {
            Device = device;
            Updates = updates;
        }

        public IDevice Device { get; }

        public IEnumerable<IUpdate> Updates { get; }
    }

    /// <summary>A sync of a device that started.</summary>
    public class SyncStartedEventArgs : EventArgs
    {
        public SyncStartedEventArgs(IDevice device) => Device = device;

        public IDevice Device { get; }

        /// <summary>
        /// The null-conditional falls back to 0, so an argument built with a null device gives
        /// UnitId 0 and does not throw.
        /// </summary>
        public uint UnitId => Device?.UnitID ?? 0;
    }

    /// <summary>A sync of a device that ended, successfully or with an error.</summary>
    public class SyncCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// registrationEmail and errorType are stored whatever isSuccessful is, so handlers must
        /// check IsSuccessful before trusting either of them.
        /// </summary>
        public SyncCompletedEventArgs(IDevice device, bool isSuccessful, ErrorType errorType, string registrationEmail)
        {
            Device = device;
            IsSuccessful = isSuccessful;
            ErrorType = errorType;
            RegistrationEmail = registrationEmail;
        }

        public IDevice Device { get; }

        public uint UnitId => Device?.UnitID ?? 0;

        public bool IsSuccessful { get; }

        public ErrorType ErrorType { get; }

        public string RegistrationEmail { get; }
    }

    /// <summary>
    /// Wraps one operation status so it can be raised as a standard event.
    /// </summary>
    public class OperationStatusEventArgs : EventArgs
    {
        public OperationStatusEventArgs(IOperationStatus operationStatus) => OperationStatus = operationStatus;

        public IOperationStatus OperationStatus { get; }
    }

    /// <summary>
    /// Id tells which download the progress belongs to, so handlers can match updates that arrive
    /// for several transfers.
    /// </summary>
    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(string id, ITransferProgress progress)
        {
            Id = id;
            Progress = progress;
        }

        public string Id { get; }

        public ITransferProgress Progress { get; }
    }

    public class AccountAddedEventArgs : EventArgs
    {
        public AccountAddedEventArgs(IAccount account) => Account = account;

        public IAccount Account { get; }
    }

    public class AccountRemovedEventArgs : EventArgs
    {
        public AccountRemovedEventArgs(IAccount account) => Account = account;

        public IAccount Account { get; }
    }

    /// <summary>
    /// Pairs a chart lookup result with the device it was made for.
    /// </summary>
    public class ChartsFoundEventArgs : EventArgs
    {
        public ChartsFoundEventArgs(IDeviceInfo deviceInfo, ChartsResponse chartsResponse)
        {
            DeviceInfo = deviceInfo;
            ChartsResponse = chartsResponse;
        }

        public IDeviceInfo DeviceInfo { get; }

        public ChartsResponse ChartsResponse { get; }
    }

    /// <summary>
    /// Carries only the device info, because the detailed device could not be read.
    /// </summary>
    public class DeviceDetailsFailedEventArgs : EventArgs
    {
        public DeviceDetailsFailedEventArgs(IDeviceInfo deviceInfo) => DeviceInfo = deviceInfo;

        public IDeviceInfo DeviceInfo { get; }
    }
}
