/*
 * Reads the list of installed apps from the device's IQAppsConfiguration output file, then applies
 * the type, disabled and favorite settings from the matching input-to-unit file when that file
 * exists. Both files hold protobuf Smart messages. Entries from the two are paired by a GUID built
 * from each app ID, and each pair becomes a PreloadedIqApp or a StoreIqApp depending on that
 * GUID's prefix. The XML device description supplies the file paths and the device manager reads
 * the bytes, so both must resolve or the operation throws OperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceXmlUtil;
using TELDARIO.Proto.ConnectIQInstalledApps;
using TELDARIO.Proto.Smart;
using ProtoBuf;

namespace Operations.ConnectIq
{
    /// <summary>
    /// Operation to read the applications currently installed on a watch.
    /// </summary>
    public sealed class GetInstalledIqItemsOperation : Operation<IqApp[]>
    {
        private readonly IDevice _device;
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetInstalledIqItemsOperation"/> class.
        /// </summary>
        /// <param name="device">The device to read the app information from.</param>
        /// <param name="deviceService">The device management system.</param>
        public GetInstalledIqItemsOperation(IDevice device, IDeviceService deviceService)
        {
            _device = device;
            _deviceService = deviceService;
        }

        /// <inheritdoc />
        protected override async Task<IqApp[]> ExecuteAsync()
        {
            // Both lookups are needed before any file is read: the XML description resolves data
            // type paths, and the manager does the file I/O.
            XmlDevice? xmlDevice = await _deviceService.GetXmlDeviceAsync(_device);
            if (xmlDevice == null)
                throw new OperationException();
            
            IDeviceManager? deviceManager = _deviceService.GetManager(_device);
            if (deviceManager == null)
                throw new OperationException();

            // The output-from-unit file is required, since without it there is no list of
            // installed apps; a missing path or missing file fails the operation.
            byte[]? dataTypeFile = await ReadDataTypeFile(xmlDevice, deviceManager, TransferDirection.OutputFromUnit);
            if (dataTypeFile == null)
                throw new OperationException();

            using MemoryStream outMemStream = new MemoryStream(dataTypeFile);
            List<GetInstalledAppsResponse.InstalledApp> installedApps = 
                ProtoBuf.Serializer.Deserialize<Smart>(outMemStream)
                    .connect_iq_installed_apps_service
                    .GetInstalledAppsResponse
                    .InstalledApps;

            // The default settings come from the device response itself, so when no update file
            // exists each installed app is joined with its own entry.
            IEnumerable<UpdateInstalledAppsRequest.InstalledApp> appUpdates =
                installedApps.Select(i => new UpdateInstalledAppsRequest.InstalledApp
                {
                    AppId = i.StoreAppId,
                    AppType = i.AppType,
                    Disabled = i.Disabled,
                    Favorite = i.Favorite,
                });
            
            byte[]? lastKnownUpdatesBytesOutFile = await ReadDataTypeFile(xmlDevice, deviceManager, 
                    TransferDirection.InputToUnit);
            
            // When UpdateInstalledIqItemsOperation has written this file, the last type, disabled
            // and favorite values sent to the device replace the ones the device reported.
            if (lastKnownUpdatesBytesOutFile != null)
            {
                using MemoryStream downloadMemStream = new MemoryStream(lastKnownUpdatesBytesOutFile);
                appUpdates = ProtoBuf.Serializer.Deserialize<Smart>(downloadMemStream)
                    .connect_iq_installed_apps_service.UpdateInstalledAppRequest.InstalledApps;
            }
            
            // This is an inner join keyed by GUID: apps present on only one side are dropped, the
            // result order follows appUpdates, and a duplicate key yields one result per matching
            // pair. Name, file name and the store or native details come from the installed entry,
            // while the ID, type and flags come from the update entry.
            return appUpdates
                .Join(installedApps,
                    i => GetAppIdGuid(i.AppId),
                    i => GetAppIdGuid(i.StoreAppId),
                    (o, i) =>
                    {
                        // ReSharper disable once InconsistentNaming
                        Guid appIdGuid = GetAppIdGuid(i.StoreAppId);
                        return IsPreloaded(appIdGuid) 
                            ? (IqApp)new PreloadedIqApp(appIdGuid, o.AppId, (AppType)o.AppType, i.Name, i.Filename, o.Disabled,
                                o.Favorite, i.NativeAppId)
                            : new StoreIqApp(appIdGuid, o.AppId, (AppType)o.AppType, i.Name, i.Filename, o.Disabled,
                                o.Favorite, i.Version, i.Filesize);
                    }).ToArray();
        }
        
        /// <summary>
        /// Guid.ToString yields lowercase hex, so the comparison against the uppercase prefix
        /// ignores case.
        /// </summary>
        private static bool IsPreloaded(Guid guid) =>
            guid.ToString().StartsWith("C0FFEE15-600D", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Expects exactly 16 bytes. The first eight are read big-endian into the three leading
        /// fields and the last eight are passed unchanged; the Guid constructor throws if that
        /// remainder is not eight bytes. For bytes 01 02 03 04 05 06 07 08 …, the text form starts
        /// 01020304-0506-0708, which keeps the stored byte order. new Guid(byte[]) would not do
        /// this, because it reads those fields little-endian.
        /// </summary>
        private Guid GetAppIdGuid(byte[] appIdBytes)
        {
            Span<byte> span = appIdBytes.AsSpan();
            int a = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(span.Slice(0, 4));
            short b = System.Buffers.Binary.BinaryPrimitives.ReadInt16BigEndian(span.Slice(4, 2));
            short c = System.Buffers.Binary.BinaryPrimitives.ReadInt16BigEndian(span.Slice(6, 2));
            
            return new Guid(a, b, c, span.Slice(8).ToArray());
        }
        
        private static async Task<byte[]?> ReadDataTypeFile(XmlDevice device, IDeviceManager deviceManager,
            TransferDirection transferDirection)
        {
            // Both directions use the IQAppsConfiguration data type. Null means either no path is
            // defined for that direction or the file is absent, and the caller decides whether
            // that is fatal.
            string? path = device.GetDataTypePath("IQAppsConfiguration", transferDirection);
            if (path != null && await deviceManager.FileExistsAsync(path, StorageLocation.Internal))
            {
                return await deviceManager.ReadBytes(path, StorageLocation.Internal);
            }

            return null;
        }
    }
}
