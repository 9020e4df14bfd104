/*
 * Fetches ephemeris data for a connected device and writes it to the device's ephemeris input
 * file. The device's XML description picks the source: an "EphemerisSony" data type gets Sony data
 * keyed by software version and file identifier, and otherwise "EphemerisT1" gets MTK data keyed
 * by part number. IsEphemerisSupportedAsync checks the same two keys, so callers can test support
 * before running the operation.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using Networking.GcsApi;

namespace Operations.Ephemeris
{
    public class EphemerisUpdateOperation : Operation<bool>
    {
        public EphemerisUpdateOperation(IDeviceService deviceService, IDevice device, IEphemeris ephemeris)
        {
            _deviceService = deviceService;
            _device = device;
            _ephemeris = ephemeris;
        }

        public async Task<bool> IsEphemerisSupportedAsync()
        {
            var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
            
            if (xmlDevice is null)
            {
                return false;
            }

            return xmlDevice.MassStorageMode.DataTypes.ContainsKey("EphemerisSony") ||
                   xmlDevice.MassStorageMode.DataTypes.ContainsKey("EphemerisT1");
        }

        protected override async Task<bool> ExecuteAsync()
        {
            var deviceManager = _deviceService.GetManager(_device);

            if (deviceManager is null)
            {
                throw new OperationException();
            }

            var xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);

            if (xmlDevice is null)
            {
                throw new OperationException("Device is not connected.");
            }

            DataType? ephemerisDataType;
            byte[]? ephemerisData;

            // Sony wins when both keys exist, and ephemerisDataType keeps the matched entry so its
            // file metadata can locate the write target below.
            if (xmlDevice.MassStorageMode.DataTypes.TryGetValue("EphemerisSony", out ephemerisDataType))
            {
                // A data type with no files yields an empty identifier.
                ephemerisData = await _ephemeris.GetSonyEphemerisAsync(
                    softwareVersion: xmlDevice.Model.SoftwareVersion,
                    modelIdentifier: ephemerisDataType.Files.FirstOrDefault()?.Specification.Identifier ?? string.Empty);
            }
            else if (xmlDevice.MassStorageMode.DataTypes.TryGetValue("EphemerisT1", out ephemerisDataType))
            {
                ephemerisData = await _ephemeris.GetMtkEphemerisAsync(xmlDevice.Model.PartNumber);
            }
            else
            {
                // if we somehow get here
                throw new InvalidOperationException("Ephemeris Not Supported");
            }

            // An empty download returns false with nothing written, so true means bytes reached
            // the device.
            if (ephemerisData.Length == 0)
            {
                return false;
            }

            // Single throws unless exactly one file of this data type carries the InputToUnit
            // flag.
            var ephemerisFileMetadata = ephemerisDataType.Files.Single(i =>
                i.TransferDirection.HasFlag(TransferDirection.InputToUnit));
            // For example, base name "EPH" with extension "BIN" gives "EPH.BIN", which is then
            // joined to the location's folder.
            var ephemerisName = Path.ChangeExtension(ephemerisFileMetadata.Location.BaseName,
                ephemerisFileMetadata.Location.FileExtension);
            var ephemerisPath = Path.Combine(ephemerisFileMetadata.Location.Path, ephemerisName);

            await deviceManager.WriteBytes(ephemerisPath, ephemerisData);

            return true;
        }

        private readonly IDeviceService _deviceService;
        private readonly IDevice _device;
        private readonly IEphemeris _ephemeris;

        /// <summary>
        /// The delegate takes only the device, so the service and ephemeris source must come from
        /// whatever implements it.
        /// </summary>
        public delegate EphemerisUpdateOperation Factory(IDevice device);
    }
}
