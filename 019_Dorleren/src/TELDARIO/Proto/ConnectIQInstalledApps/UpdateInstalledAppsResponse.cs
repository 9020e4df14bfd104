/*
 * Protobuf contract for the device's reply to an installed-apps update; its status values go on
 * the wire as the numbers 0 to 2.
 */
namespace TELDARIO.Proto.ConnectIQInstalledApps
{
    /// <summary>
    /// The device's answer to an UpdateInstalledAppsRequest; only Ok confirms the change.
    /// </summary>
    [global::ProtoBuf.ProtoContract()]
    public class UpdateInstalledAppsResponse
    {
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it holds the default,
        /// UnknownStatus.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true)]
        public Status status { get; set; }

        [global::ProtoBuf.ProtoContract()]
        public enum Status
        {
            [global::ProtoBuf.ProtoEnum(Name = @"UNKNOWN_STATUS")]
            UnknownStatus = 0,
            [global::ProtoBuf.ProtoEnum(Name = @"OK")]
            Ok = 1,
            [global::ProtoBuf.ProtoEnum(Name = @"FAILED_TO_UPDATE")]
            FailedToUpdate = 2,
        }
    }
}
