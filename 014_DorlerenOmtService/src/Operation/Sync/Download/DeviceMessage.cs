/*
 * Newtonsoft.Json maps a device message download response onto these classes: a host plus a list
 * of messages, each carrying file metadata and optional app details. ToConnectQueueItem flattens
 * one message and its metadata into a ConnectQueueItem, filling defaults where optional JSON
 * values are absent.
 */
using System.Collections.Generic;
using Dorleren.Omt.Service.Update.Connect;
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Operation.Sync.Download
{
    public class DeviceMessagesResponse
    {
        [JsonProperty("serviceHost")]
        public string ServiceHost { get; set; }

        [JsonProperty("messages")]
        public List<DeviceMessage> Messages { get; set; }
    }

    public class DeviceMessage
    {
        [JsonProperty("messageId")]
        public long MessageID { get; set; }

        [JsonProperty("messageType")]
        public string MessageType { get; set; }

        [JsonProperty("messageStatus")]
        public string MessageStatus { get; set; }

        /// <summary>
        /// The JSON key "deviceId" is read into UnitID.
        /// </summary>
        [JsonProperty("deviceId")]
        public long UnitID { get; set; }

        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("firmwareVersion")]
        public string FirmwareVersion { get; set; }

        [JsonProperty("wifiSetup")]
        public bool IsWifiSetUp { get; set; }

        [JsonProperty("deviceXmlDataType")]
        public string DeviceDataType { get; set; }

        [JsonProperty("metaData")]
        public DeviceFileMetaData MetaData { get; set; }

        /// <summary>
        /// MetaData is dereferenced without a null check, so it must be present before calling
        /// this.
        /// </summary>
        public IConnectQueueItem ToConnectQueueItem()
        {
            // Missing AppDetails gives a size of 0 and a null identification rather than failing.
            var sizeInBytes = MetaData.AppDetails?.AppSize ?? 0;
            var identification = MetaData.AppDetails?.Id;
            // Protected only when GroupName is exactly "protected" (case-sensitive ordinal
            // comparison); a null GroupName counts as not protected.
            var isProtected = MetaData.GroupName?.Equals("protected") ?? false;
            // An absent "absolute" flag reaches the queue item as false through GetValueOrDefault.
            return new ConnectQueueItem(
                MessageID,
                DeviceDataType,
                MetaData.MessageUrl,
                MetaData.MessageName,
                MetaData.IsUrlAbsolute.GetValueOrDefault(),
                sizeInBytes,
                identification,
                MessageType,
                isProtected);
        }
    }

    public class DeviceFileMetaData
    {
        [JsonProperty("fileType")]
        public string FileType { get; set; }

        [JsonProperty("messageUrl")]
        public string MessageUrl { get; set; }

        /// <summary>
        /// Nullable so a missing JSON key stays null here; ToConnectQueueItem later treats null as
        /// false.
        /// </summary>
        [JsonProperty("absolute")]
        public bool? IsUrlAbsolute { get; set; }

        [JsonProperty("messageName")]
        public string MessageName { get; set; }

        [JsonProperty("groupName")]
        public string GroupName { get; set; }

        [JsonProperty("priority")]
        public int Priority { get; set; }

        [JsonProperty("metaDataId")]
        public long MetaDataID { get; set; }

        [JsonProperty("appDetails")]
        public DeviceFileAppDetails AppDetails { get; set; }
    }

    public class DeviceFileAppDetails
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("developerName")]
        public string DeveloperName { get; set; }

        [JsonProperty("developerId")]
        public string DeveloperId { get; set; }

        /// <summary>
        /// Passed through as the queue item's size in bytes.
        /// </summary>
        [JsonProperty("appSize")]
        public long AppSize { get; set; }
    }
}
