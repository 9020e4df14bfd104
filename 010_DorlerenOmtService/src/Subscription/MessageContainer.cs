/*
 * Flattens the service's internal message objects into one WCF data contract. MessageType holds
 * the enum's integer value and says which kind of message this is. Only the members belonging to
 * that kind are filled; the rest keep their defaults. The KnownType attributes let the serializer
 * send the concrete classes that sit behind the interface-typed members. From chooses the kind by
 * matching the message's runtime type. Because the constructor is private, code outside the class
 * builds instances through From.
 */
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.Serialization;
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
    [DataContract]
    [KnownType(typeof(PreloadedMapUpdate))]
    [KnownType(typeof(Update.Software.SoftwareUpdate))]
    [KnownType(typeof(Update.Garage.GarageUpdate))]
    [KnownType(typeof(Update.Language.LanguagePackUpdate))]
    [KnownType(typeof(Update.Application.ApplicationUpdate))]
    [KnownType(typeof(Update.Connect.ConnectQueueItem))]
    [KnownType(typeof(Chart))]
    [KnownType(typeof(PhaseProgress))]
    [KnownType(typeof(DetailedDevice))]
    [KnownType(typeof(DetailedDeviceInfo))]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(Dorleren.Omt.Device.Detection.DeviceInfo))]
    [KnownType(typeof(ReadOnlyOperationStatus))]
    [KnownType(typeof(Account.Account))]
    [KnownType(typeof(UnsupportedDevice))]
    public class MessageContainer
    {
        /// <summary>
        /// Stored as an int rather than the enum. From casts Subscription.MessageType values, so
        /// SyncStarted arrives as 7: None is 0 and each following member counts up by one.
        /// </summary>
        [DataMember(Order = 0, Name = "MessageType")]
        public int MessageType { get; private set; }
        [DataMember(Order = 1, Name = "Id")]
        public string Id { get; private set; }
        [DataMember(Order = 2, Name = "Updates")]
        public IEnumerable<IUpdate> Updates { get; private set; }
        [DataMember(Order = 3, Name = "BoolMessage")]
        public bool BoolMessage { get; private set; }
        [DataMember(Order = 4, Name = "IntMessage")]
        public int IntMessage { get; private set; }
        [DataMember(Order = 5, Name = "Message")]
        public string Message { get; private set; }
        [DataMember(Order = 6, Name = "DownloadProgress")]
        public ITransferProgress DownloadProgress { get; private set; }
        [DataMember(Order = 7, Name = "Inserted")]
        public IEnumerable<IDetailedDevice> Inserted { get; private set; }
        [DataMember(Order = 8, Name = "Removed")]
        public IEnumerable<IDeviceInfo> Removed { get; private set; }
        [DataMember(Order = 9, Name = "AntStickStatus")]
        public AntStickStatus AntStickStatus { get; private set; }
        [DataMember(Order = 10, Name = "OperationStatus")]
        public IOperationStatus OperationStatus { get; private set; }
        [DataMember(Order = 11, Name = "Device")]
        public IDevice Device { get; private set; }
        [DataMember(Order = 12, Name = "ErrorType")]
        public ErrorType ErrorType { get; private set; }
        [DataMember(Order = 13, Name = "Attached")]
        public IEnumerable<IDeviceInfo> Attached { get; private set; }
        [DataMember(Order = 14, Name = "Detached")]
        public IEnumerable<IDeviceInfo> Detached { get; private set; }
        [DataMember(Order = 15, Name = "PurchasableProducts")]
        public IEnumerable<PurchasableProduct> PurchasableProducts { get; private set; }
        [DataMember(Order = 16, Name = "Account")]
        public IAccount Account { get; private set; }
        /// <summary>
        /// Unlike most members, this one has a public setter, so it can be filled after
        /// construction; From never sets it.
        /// </summary>
        [DataMember(Order = 17, Name = "ChartsResponse")]
        public ChartsResponse ChartsResponse { get; set; }
        /// <summary>
        /// Also publicly settable and never set by From, so it is only present when other code
        /// assigns it.
        /// </summary>
        [DataMember(Order = 18, Name = "DeviceInfo")]
        public IDeviceInfo DeviceInfo { get; set; }
        [DataMember(Order = 19, Name = "UnsupportedInserted")]
        public IEnumerable<IUnsupportedDevice> UnsupportedInserted { get; private set; }
        [DataMember(Order = 20, Name = "UnsupportedRemoved")]
        public IEnumerable<IUnsupportedDevice> UnsupportedRemoved { get; private set; }
        [DataMember(Order = 21, Name = "RegistrationEmail")]
        public string RegistrationEmail { get; private set; }

        /// <summary>
        /// Updates starts as an empty list for every instance From builds, while the other
        /// sequences stay null. DataContractSerializer does not run constructors, so on the
        /// receiving side the values come from the wire.
        /// </summary>
        private MessageContainer()
        {
            Updates = new List<IUpdate>();
        }

        /// <summary>
        /// The container of a message that the service publishes in process, for its subscribers; null for a message
        /// that has no MessageType.
        /// </summary>
        public static MessageContainer From(IMessage message)
        {
            // Type patterns are tested from top to bottom and the first match wins. A null message
            // matches no type pattern, falls through to default and yields null.
            switch (message)
            {
                case SyncStartedMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.SyncStarted, Device = m.Device };
                // The message's ErrorType is nullable; a missing value becomes default(ErrorType),
                // the enum's zero value. BoolMessage carries the sync's success flag.
                case SyncCompleteMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.SyncCompleted, Device = m.Device, BoolMessage = m.Success, ErrorType = m.ErrorType ?? default };
                // Device insertion fills Inserted and Removed, while connection changes below fill
                // Attached and Detached. Receivers have to read the pair that matches MessageType.
                case DeviceChangedMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.DeviceChanged, Inserted = m.Inserted, Removed = m.Removed };
                case DeviceConnectionChangedMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.DeviceConnectionChanged, Attached = m.Attached, Detached = m.Detached };
                case OperationStatusMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.OperationStatus, OperationStatus = m.OperationStatus };
                case NewAntDataMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.NewAntDataDetected, Device = m.Device };
                case AccountAddedMessage m: return new MessageContainer { MessageType = (int)Subscription.MessageType.AccountAdded, Account = m.Account };
                // Any other message type yields null, including kinds that have an enum value but
                // no case here, such as Update or ChartsFound. Callers that publish the result
                // have to handle null.
                default: return null;
            }
        }
    }
}
