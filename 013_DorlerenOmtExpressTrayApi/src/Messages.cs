/*
 * Data contracts carried by the tray service operations: three permission requests with one flag
 * each, and a notification with a title and text. Each implements IExtensibleDataObject, so
 * members from a newer sender that these classes do not declare are kept rather than dropped.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.TrayApi
{
    [DataContract]
    public class DisplayPermissionsRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public bool ShouldDisplayNotifications { get; set; }

        /// <summary>
        /// This is not a DataMember; the serializer fills it with any unrecognized incoming
        /// members.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class LaunchSettingsRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public bool HasExpressLaunchPermissions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class BackgroundExecutionRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public bool HasBackgroundExecutionPermissions { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class TrayNotificationRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0)]
        public string Title { get; set; }

        /// <summary>
        /// Order fixes the sequence on the wire: Title first, then Notification.
        /// </summary>
        [DataMember(Order = 1)]
        public string Notification { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
