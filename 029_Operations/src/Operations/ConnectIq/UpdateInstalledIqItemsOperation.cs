/*
 * Writes the given app settings to the device as the input-to-unit IQAppsConfiguration file.
 * GetInstalledIqItemsOperation reads this same file back to override the type, disabled and
 * favorite values the device reports. Each IqApp is reduced to its ID, type and flags, wrapped in
 * a Smart protobuf message, serialized into memory and then copied to a write stream opened on the
 * device. A missing XML description, manager or path each throws OperationException before
 * anything is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using TELDARIO.Proto.ConnectIQInstalledApps;
using TELDARIO.Proto.Smart;
using ProtoBuf;

namespace Operations.ConnectIq
{
    /// <summary>
    /// Operation to update the known installed applications on a device.
    /// </summary>
    public sealed class UpdateInstalledIqItemsOperation : Operation
    {
        private readonly IDevice _device;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Only AppId, AppType, IsDisabled and IsFavorite of each app are sent; an empty array
        /// writes a request with no apps.
        /// </summary>
        private readonly IqApp[] _apps;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateInstalledIqItemsOperation"/> class.
        /// </summary>
        /// <param name="device">The device for which the installed apps should be updated.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="apps">A collection of the updated app metadata.</param>
        public UpdateInstalledIqItemsOperation(IDevice device, IDeviceService deviceService, IqApp[] apps)
        {
            _device = device;
            _deviceService = deviceService;
            _apps = apps;
        }

        /// <inheritdoc />
        protected override async Task ExecuteAsync()
        {
            XmlDevice? xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
            if (xmlDevice == null)
                throw new OperationException();
            
            IDeviceManager? deviceManager = _deviceService.GetManager(_device);
            if (deviceManager == null)
                throw new OperationException();

            string? dataTypePath = xmlDevice.GetDataTypePath("IQAppsConfiguration",
                TransferDirection.InputToUnit);
            if (dataTypePath == null)
                throw new OperationException();

            // AppType is cast between the local enum and the protobuf enum by numeric value, so
            // the two enums must keep matching values.
            IEnumerable<UpdateInstalledAppsRequest.InstalledApp> updatedApps =
                _apps.Select(i => new UpdateInstalledAppsRequest.InstalledApp
                {
                    AppId = i.AppId,
                    AppType = (TELDARIO.Proto.ConnectIQInstalledApps.AppType)i.AppType,
                    Disabled = i.IsDisabled,
                    Favorite = i.IsFavorite,
                });

            // The request object must exist before AddRange, because InstalledApps is reached
            // through it.
            Smart smart = new Smart
            {
                connect_iq_installed_apps_service = new ConnectIQInstalledAppsService
                {
                    UpdateInstalledAppRequest = new UpdateInstalledAppsRequest(),
                },
            };
            smart.connect_iq_installed_apps_service.UpdateInstalledAppRequest
                .InstalledApps.AddRange(updatedApps);
            
            // Serializing to memory first gives the exact byte count that OpenWriteAsync needs up
            // front.
            Stream memStream = new MemoryStream();
            using (memStream)
            {
                ProtoBuf.Serializer.Serialize(memStream, smart);
                // Rewind after serializing; otherwise CopyToAsync would start at the end and write
                // nothing.
                memStream.Seek(0, SeekOrigin.Begin);
                Stream s = await deviceManager.OpenWriteAsync(dataTypePath, (ulong)memStream.Length, 
                        StorageLocation.Internal);
                // Disposing the device stream ends the write only after all bytes have been
                // copied.
                using (s)
                    await memStream.CopyToAsync(s);
            }
        }
        
        /// <summary>
        /// Factory to create the operation.
        /// </summary>
        /// <param name="apps">The updated app metadata.</param>
        /// <returns>The operation.</returns>
        public delegate UpdateInstalledIqItemsOperation Factory(IqApp[] apps);
    }
}
