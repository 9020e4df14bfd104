/*
 * Null-tolerant helper queries on devices: connection and ANT checks, backup eligibility, Wi-Fi
 * detection, rejected map lookup and conversion to a display model. Communication readiness is
 * asked of the device service, either as ANT stick status or as a connection query. Device XML
 * expiry compares the XML creation timestamp with a time fetched over NTP and falls back to the
 * local UTC clock when that fetch fails. The static part number set and logger are shared by every
 * call.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Util.IO;
using NLog;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.Models
{
    public static class DeviceExtensions
    {
        /// <summary>
        /// Firmware part numbers matched exactly, with case-sensitive default string comparison, to
        /// exclude these devices from automatic backup.
        /// </summary>
        private static readonly HashSet<string> AndroidNuvifones = new HashSet<string>
            {
                "006-B1130-00",
                "006-B1130-01",
                "006-B1130-02",
                "006-B1130-10",
                "006-B1130-11",
                "006-B1130-12",
                "006-B1130-13",
                "006-B1130-14",
                "006-B1130-15",
                "006-B1149-00",
                "006-B1149-01",
                "006-B1149-02",
                "006-B1149-10",
                "006-B1149-11",
                "006-B1149-12",
                "006-B1149-40",
                "006-B1149-83",
                "006-B1149-85",
                "006-B1149-86",
                "006-B1149-87",
                "006-B1149-88",
                "006-B1149-89",
                "006-B1149-B0",
                "006-B1149-B1",
                "006-B1152-10",
                "006-B1152-11",
                "006-B1152-30",
                "006-B1152-35",
                "006-B1152-99",
                "006-B1152-A0",
                "006-B1152-A1",
                "006-B1152-A2",
                "006-B1152-A3",
                "006-B1152-A4",
                "006-B1152-A5",
                "006-B1152-A6",
                "006-B1152-A7",
                "006-B1152-B0",
                "006-B1152-B1",
                "006-B1152-B3",
                "006-B1243-10",
                "006-B1243-11"
            };

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Null device or null inner device yields false instead of throwing.
        /// </summary>
        public static bool IsConnected(this IClientDevice device)
        {
            return device != null && device.Device != null && device.Device.MountPoint.IsConnected;
        }

        public static bool IsAnt(this IClientDevice device)
        {
            return device != null && device.Device != null && device.Device.MountPoint.IsAnt();
        }

        public static async Task<bool> IsCommunicationReadyAsync(this IDeviceInfo device, IDeviceService deviceService)
        {
            if (device == null)
            {
                return false;
            }

            //If device is ANT, checking for the MountPoint.IsConnected wouldn't do the job as the ANT device usually
            //doesn't have FS, so we need to query the ANT service stick status and return the result.
            if (device.IsAnt())
            {
                // Only the Available status counts as ready; every other stick status gives false.
                return await deviceService.GetAntStickStatusAsync() == DeviceManagement.Ant.AntStickStatus.Available;
            }

            //MTP and BULK devices need to check if MountPoint exists if device is enumerated.
            return await deviceService.IsDeviceConnectedAsync(device);
        }

        public static async Task<bool> IsCommunicationReadyAsync(this IClientDevice device, IDeviceService deviceService)
        {
            if (device == null)
            {
                return false;
            }
            // The inner device is not null-checked here, only the client wrapper.
            return await device.Device.IsCommunicationReadyAsync(deviceService);
        }

        /// <summary>
        /// All four conditions must hold: a device, the user's always-backup choice, capability
        /// support, and not being in the part number set.
        /// </summary>
        public static bool ShouldAutomaticallyBackup(this IClientDevice device)
        {
            return device != null && device.ShouldAlwaysBackup &&
                device.Capabilities.SupportsDataBackup && !device.IsAndriodNuvifone();
        }

        public static bool IsAndriodNuvifone(this IClientDevice device)
        {
            return device != null && device.Device != null && AndroidNuvifones.Contains(device.Device.FirmwarePartNumber);
        }

        public static bool IsWifiDevice(this IClientDevice source)
        {
            // Exclude XT2 devices as they should be connected uisng LTE and Bluetooth.
            if (source.Capabilities.MarketSegment == Networking.Omt.Dto.UnitService.MarketSegment.XT2)
            {
                return false;
            }

            // Any WiFiConfiguration data type entry counts; the index throws or returns an empty
            // set depending on the unseen collection.
            return source.Device.DataTypes["WiFiConfiguration"].Any();
        }

        /// <summary>
        /// Returns the path of the entry whose base name is "IN", ignoring case; if several match
        /// the last one wins, and with none the result is an empty string.
        /// </summary>
        public static string GetWifiInBinFilePath(this IDetailedDevice source)
        {
            string wifiInBinFilePath = string.Empty;

            foreach (DeviceDataType item in source.DataTypes["WiFiConfiguration"])
            {
                if (item.FileBase.Equals("IN", StringComparison.InvariantCultureIgnoreCase))
                {
                    string fileName = $"{item.FileBase}.{item.FileExtension}";
                    wifiInBinFilePath = PathUtil.SafeCombine(item.FilePath, fileName);
                }
            }

            return wifiInBinFilePath;
        }

        public static bool IsRejectedMap(this IClientDevice device, DetailedMapUpdate map)
        {
            if (map == null)
            {
                return false;
            }

            // A null rejected list is treated as empty so the check below short-circuits to false.
            var rejectedMaps = device.Settings.RejectedMaps ?? new List<string>();

            if (map.DeviceMapUpdate != null && rejectedMaps.Any())
            {
                // Only the recommended content's part number is compared, so rejecting one part
                // number rejects that update.
                var mapContent = map.DeviceMapUpdate.Recommended();

                return rejectedMaps.Contains(mapContent.PartNumber);
            }

            return false;
        }

        public static DisplayDevice AsDisplayDevice(this IDetailedDeviceInfo device)
        {
            // A blank path gives a null URI; a non-blank one must parse as an absolute URI or the
            // Uri constructor throws.
            Uri graphicUri = string.IsNullOrWhiteSpace(device.GraphicPath) ? null : new Uri(device.GraphicPath);

            return new DisplayDevice(device.UnitID, device.Model, device.Capabilities.MarketSegment, graphicUri,
                device.SupportPageUrl, device.SerialNumber, device.MapStorageLocation, device.ExpansionType,
                device.Capabilities.IsGemini, false);
        }

        /// <summary>
        /// Reports expired when the device XML is at least one whole day old; a missing or blank
        /// creation time means not expired.
        /// </summary>
        public static bool IsDeviceXMLExpired(this IDetailedDevice device)
        {
            var xmlCreationTime = device?.Device.GetXmlCreationTime();
            if (!string.IsNullOrWhiteSpace(xmlCreationTime))
            {
                DateTime currentDate = DateTime.UtcNow;
                // The stored value is treated as milliseconds and divided down to seconds before
                // conversion.
                DateTime creationDate = DateUtilities.GetUnixDateFromLong(Convert.ToInt64(xmlCreationTime) / 1000);
                try
                {
                    // Network time replaces the local clock when available; any failure is logged
                    // and the UTC system time is kept.
                    currentDate = GetNetworkDate();
                }
                catch (Exception ex)
                {
                    Logger.Warn(ex, "Failed to get network time. Comparing to system local time.");
                }

                Logger.Info($"Checking if GDXML is expired. Current Date {currentDate}, Creation Date: {creationDate}");
                // TimeSpan.Days counts whole days, so 30 hours old gives 1 and is expired, while
                // 23 hours gives 0 and is not.
                if ((currentDate - creationDate).Days >= 1)
                {
                    return true;
                }

            }
            return false;
        }

        private static DateTime GetNetworkDate()
        {
            // A 48-byte NTP packet; the same buffer is reused to receive the reply.
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B;
            var addresses = Dns.GetHostEntry("time.windows.com").AddressList;

            // Only the first resolved address is tried, on the standard NTP port 123.
            var ipEndPoint = new IPEndPoint(addresses[0], 123);

            ulong intPart, fractPart;

            using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Connect(ipEndPoint);
                // A 3000 ms timeout makes Receive throw instead of blocking, which the caller
                // catches.
                socket.ReceiveTimeout = 3000;

                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            // The reply's transmit timestamp sits at offset 40 as whole seconds and at offset 44
            // as a fraction, both big-endian.
            ulong seconds = BitConverter.ToUInt32(ntpData, 40);
            fractPart = BitConverter.ToUInt32(ntpData, 44);

            intPart = SwapEndianness(seconds);
            fractPart = SwapEndianness(fractPart);

            // The fraction is in units of 1/2^32 second, so 0x80000000 adds 500 ms to the seconds
            // times 1000.
            var milliseconds = (intPart * 1000) + ((fractPart * 1000) / 0x100000000L);

            // NTP seconds count from 1900-01-01 UTC, so the result is a UTC DateTime.
            return new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds((long)milliseconds);

        }

        /// <summary>
        /// Reverses the four low bytes, so a value read as 0x02010000 becomes 0x00000102, turning
        /// big-endian wire order into the value on a little-endian host.
        /// </summary>
        static uint SwapEndianness(ulong x)
        {
            return (uint)(((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }
    }
}
