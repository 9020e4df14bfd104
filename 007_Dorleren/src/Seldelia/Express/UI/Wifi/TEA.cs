/*
 * Extension methods on IClientDevice that move wifi setup files between the app and a device
 * through IOperationService. Reading takes two calls: StartReadWifi returns a token, and
 * GetReadWifiResultAsync redeems it, decrypting both payloads with the device's UnitId and
 * deserializing them with protobuf into a WifiData. SaveWifiFileAsync goes the other way for the
 * agent part only: it serializes, encrypts and writes that part, and when asked to validate it
 * decodes the device's reply into a new WifiData.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Wifi;
using ProtoBuf;
using System.IO;
using System.Threading.Tasks;
using fitness;

namespace Dorleren.Omt.Express.UI.Wifi
{
    public static class TEA
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only starts the read; the returned token must be passed to GetReadWifiResultAsync to get
        /// the data.
        /// </summary>
        public static OperationToken StartReadWifi(this IClientDevice device, IOperationService operationService)
        {
            Logger.Info("Starting to load wifi data from existing files.");

            return operationService.StartReadWifi(new ReadWifiRequest
            {
                Device = device.Device
            }).Token;
        }

        public static async Task<WifiData> GetReadWifiResultAsync(this IClientDevice device, OperationToken token, IOperationService operationService)
        {
            WifiSetupAgent pending = null;
            WifiSetupDevice processed = null;
            var response = await operationService.GetReadWifiResultAsync(new OperationRequest { Token = token });

            // A null response yields an empty WifiData rather than null, so callers always get an
            // object back.
            if (response == null)
            {
                return new WifiData();
            }

            //Read Agent Data
            var decryptedHuntParser = Dorleren.Omt.Service.Util.TEA.Decrypt(response.PendingData, device.UnitId);
            
            //Read Device Data
            var decryptedDeviceParser = Dorleren.Omt.Service.Util.TEA.Decrypt(response.ProcessedData, device.UnitId);
            // Each part is handled on its own. A part whose decryption returned null stays null in
            // the result and is only logged, while the other part can still load.
            if (decryptedDeviceParser != null)
            {
                using (Stream stream = new MemoryStream(decryptedDeviceParser))
                {
                    // If deserialization gives null, a default object is used, so a file that
                    // decrypts always yields a record.
                    processed = Serializer.Deserialize<WifiSetupDevice>(stream) ?? new WifiSetupDevice();
                }
            }
            else
            {
                Logger.Info("Wifi: OUT file could not be read");
            }

            if (decryptedHuntParser != null)
            {
                using (Stream stream = new MemoryStream(decryptedHuntParser))
                {
                    pending = Serializer.Deserialize<WifiSetupAgent>(stream) ?? new WifiSetupAgent();
                }
            }
            else
            {
                Logger.Info("Wifi: IN file could not be read");
            }

            // The device record's needs_credentials is set from the device's SupportsConnect
            // capability, replacing whatever the file held.
            if (processed != null)
            {
                processed.needs_credentials = device.Capabilities.SupportsConnect;
            }

            return new WifiData(processed, pending);
        }

        /// <summary>
        /// Serializes only wifiData.WifiSetupAgent, encrypts it with the UnitId, writes it to the
        /// device's wifi-in path and waits for the write to finish. When validateData is true and
        /// the reply decrypts, it returns a WifiData holding just the device's reply record;
        /// otherwise it returns null.
        /// </summary>
        public static async Task<WifiData> SaveWifiFileAsync(this IClientDevice device, IOperationService operationService, WifiData wifiData, bool validateData = false)
        {
            byte[] fileBytes;
            using (var ms = new MemoryStream())
            {
                Serializer.Serialize(ms, wifiData.WifiSetupAgent);
                fileBytes = ms.ToArray();
            }

            fileBytes = Dorleren.Omt.Service.Util.TEA.Encrypt(fileBytes, device.UnitId);

            var writeTask = operationService.StartWriteWifi(new WriteWifiRequest()
            {
                Device = device.Device,
                Data = fileBytes,
                ShouldValidate = validateData,
                DestinationPath = device.Device.GetWifiInBinFilePath()
            });
            var response = await operationService.GetWriteWifiResultAsync(new OperationRequest {Token = writeTask.Token});

            if (validateData)
            {
                var decrypted = Dorleren.Omt.Service.Util.TEA.Decrypt(response.Data, device.UnitId);
                if (decrypted != null)
                {
                    using (Stream stream = new MemoryStream(decrypted))
                    {
                        return new WifiData(Serializer.Deserialize<WifiSetupDevice>(stream) ?? new WifiSetupDevice(), null);
                    }
                }
                else
                {
                    Logger.Warn("Wifi: validation results could not be read");
                }
            }

            // Null here means either that no validation was requested or that the reply could not
            // be decrypted; callers tell these apart by what they asked for.
            return null;
        }
    }
}
