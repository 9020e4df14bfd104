using System.Collections.Generic;
using System.Security.Principal;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Util;
using Dorleren.Omt.Util.Progress;
using IAccount = Dorleren.Omt.Service.Account.IAccount;
using NLog;
using Dorleren.Omt.Service.Operation.Progress;

namespace Dorleren.Omt.Service.Subscription
{
    /// <summary>
    /// Carries every kind of notification in one type; MessageType says which of the other
    /// properties hold the payload, and the rest stay at their defaults.
    /// </summary>
    public class MessageContainer
    {
        /// <summary>
        /// Stored as int rather than the MessageType enum, so values must be matched against
        /// MessageType by number.
        /// </summary>
        public int MessageType { get; private set; }
        public string Id { get; private set; }
        public IEnumerable<IUpdate> Updates { get; private set; }
        public bool BoolMessage { get; private set; }
        public int IntMessage { get; private set; }
        public string Message { get; private set; }
        public ITransferProgress DownloadProgress { get; private set; }
        public IEnumerable<IDetailedDevice> Inserted { get; private set; }
        public IEnumerable<IDeviceInfo> Removed { get; private set; }
        public AntStickStatus AntStickStatus { get; private set; }
        public IOperationStatus OperationStatus { get; private set; }
        public IDevice Device { get; private set; }
        public ErrorType ErrorType { get; private set; }
        public IEnumerable<IDeviceInfo> Attached { get; private set; }
        public IEnumerable<IDeviceInfo> Detached { get; private set; }
        public IEnumerable<PurchasableProduct> PurchasableProducts { get; private set; }
        public IAccount Account { get; private set; }
        /// <summary>
        /// Unlike the other properties these two have public setters, so they can be assigned after
        /// construction.
        /// </summary>
        public ChartsResponse ChartsResponse { get; set; }
        public IDeviceInfo DeviceInfo { get; set; }
        public IEnumerable<IUnsupportedDevice> UnsupportedInserted { get; private set; }
        public IEnumerable<IUnsupportedDevice> UnsupportedRemoved { get; private set; }
        public string RegistrationEmail { get; private set; }

        /// <summary>
        /// The constructor is private, so instances can only be created from inside this class.
        /// </summary>
        private MessageContainer()
        {
            // Updates starts as an empty list rather than null, so readers can enumerate it even
            // for messages that carry no updates.
            Updates = new List<IUpdate>();
        }
    }
}
