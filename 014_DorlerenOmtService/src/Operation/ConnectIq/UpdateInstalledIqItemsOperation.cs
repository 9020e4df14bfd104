/*
 * Builds an ordered list of installed Connect IQ apps from a request, sends it to the connected
 * device as a serialized Smart protobuf message, then saves the request's store and preloaded app
 * lists to a local file for the unit. RunAsync waits for the operation's resource, resolves the
 * device and its IQAppsConfiguration write path, and fails before any work if either is missing.
 * The device transfer runs before the local file write, so a failing transfer leaves the local
 * file untouched. The method returns true only after both writes finish; failures surface as
 * exceptions rather than as false.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using TELDARIO.Proto.ConnectIQInstalledApps;
using TELDARIO.Proto.Smart;
using NLog;
using ProtoBuf;

using DeviceXmlUtil;
using Serializer = ProtoBuf.Serializer;

namespace Dorleren.Omt.Service.Operation.ConnectIq
{
    public class UpdateInstalledIqItemsOperation : OperationBase<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO _io;
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Holds the app ordering, the store and preloaded app entries, and the device whose mount
        /// point and unit ID are used for the two writes.
        /// </summary>
        private readonly UpdateInstalledIqItemsRequest _request;

        public UpdateInstalledIqItemsOperation(IDeviceIO deviceIO, IDeviceService deviceService, UpdateInstalledIqItemsRequest request)
            : base(request.Device, deviceService, OperationType.PrepareGarage)
        {
            _io = deviceIO ?? throw new ArgumentNullException(nameof(deviceIO));
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _request = request ?? throw new ArgumentNullException(nameof(request));
        }

        protected override async Task<bool> RunAsync(CancellationToken cancelToken)
        {
            // Awaiting this first means the device lookup and both writes start only after
            // acquisition completes.
            await WhenAcquiredAsync();

            var device = await GetDeviceAsync(cancelToken);
            if (device == null)
            {
                throw new IOException("The device is not connected.  UpdateInstalledIqItemsOperation requires device connection");
            }

            // Get target source for device write
            var target = device.XmlDevice.GetDataTypePath("IQAppsConfiguration", TransferDirection.InputToUnit);
            if (target == null)
            {
                throw new InvalidOperationException("device does not support IQ app configuration");
            }

            // STEP 1: Consolidate IqApp references from properly ordered App IDs
            var storeAppLookup = _request.StoreApps.ToLookup(x => x.AppId);
            var preloadLookup = _request.PreloadedApps.ToLookup(x => x.AppId);
            var orderedIqApps = new System.Collections.Generic.List<UpdateInstalledAppsRequest.InstalledApp>();

            // Iterate over IqItem ids to ensure that the proper order is maintained.
            foreach (var appId in _request.OrderedAppIds)
            {
                // Store entries take precedence: when an id appears in both lists, only its store
                // entries are used. Ids found in neither list are skipped, and an id repeated in
                // OrderedAppIds is processed again each time.
                if (storeAppLookup.Contains(appId) && storeAppLookup[appId].Any())
                {
                    // check for store app
                    if (storeAppLookup.Contains(appId))
                    {
                        // find app and potential widget available on watch
                        var watchApp = storeAppLookup[appId].FirstOrDefault(x => x.AppType == Networking.ITServices.Dto.ConnectIq.AppType.watchApp)?.ToProto();
                        var widget = storeAppLookup[appId].FirstOrDefault(x => x.AppType == Networking.ITServices.Dto.ConnectIq.AppType.widget)?.ToProto();

                        // With both kinds present, the widget is added unless an entry with the
                        // widget's AppId is already in the list, in which case the watch app is
                        // added; for example, an id listed twice yields the widget first and the
                        // watch app second.
                        if (watchApp != null && widget != null)
                        {
                            if (!orderedIqApps.Any(x => x.AppId.SequenceEqual(widget.AppId)))
                            {
                                orderedIqApps.Add(widget);
                            }
                            else
                            {
                                orderedIqApps.Add(watchApp);
                            }
                        }
                        else
                        {
                            // default to first option if only one available
                            orderedIqApps.Add(storeAppLookup[appId].First().ToProto());
                        }
                    }
                }
                else if (preloadLookup.Contains(appId) && preloadLookup[appId].Any())
                {
                    // check for preloaded app
                    if (preloadLookup.Contains(appId))
                    {
                        // find app and potential widget available on watch
                        var watchApp = preloadLookup[appId].FirstOrDefault(x => x.AppType == Networking.ITServices.Dto.ConnectIq.AppType.watchApp)?.ToProto();
                        var widget = preloadLookup[appId].FirstOrDefault(x => x.AppType == Networking.ITServices.Dto.ConnectIq.AppType.widget)?.ToProto();

                        // Here the check uses the watch app's AppId: the widget is added unless
                        // that AppId is already in the list, otherwise the watch app is added.
                        if (watchApp != null && widget != null)
                        {
                            if (!orderedIqApps.Any(x => x.AppId.SequenceEqual(watchApp.AppId)))
                            {
                                orderedIqApps.Add(widget);
                            }
                            else
                            {
                                orderedIqApps.Add(watchApp);
                            }
                        }
                        else
                        {
                            // default to first option if only one available
                            orderedIqApps.Add(preloadLookup[appId].First().ToProto());
                        }
                    }
                }
            }

            // STEP 2: Convert to proto format
            var protoRequest = new UpdateInstalledAppsRequest();
            protoRequest.InstalledApps.AddRange(orderedIqApps);

            // STEP 3: Convert to Smart
            var service = new ConnectIQInstalledAppsService
            {
                UpdateInstalledAppRequest = protoRequest
            };

            var smart = new Smart
            {
                connect_iq_installed_apps_service = service
            };

            byte[] fileBytes;
            using (MemoryStream ms = new MemoryStream())
            {
                // NonGeneric serializes using the runtime type of smart, producing the protobuf
                // bytes that become the transferred file.
                Serializer.NonGeneric.Serialize(ms, smart);
                fileBytes = ms.ToArray();
            }

            // STEP 4: Send to watch
            var mp = _request.Device.MountPoint;
            var dataObject = TransferObject.CreateDataTransferObject(fileBytes, target, StorageLocation.Internal);
            _io.TransferFile(mp, dataObject);

            // STEP 5: Update local file
            var path = IqUtils.GetConnectIqAppInfoPath(_request.Device.UnitID);
            // The local record holds the full store and preloaded lists from the request, not the
            // ordered selection sent to the device.
            var appInfo = new IqAppInfo(_request.StoreApps, _request.PreloadedApps);
            var directory = System.IO.Path.GetDirectoryName(path);

            // GetDirectoryName returns null for a root path, so directory creation is skipped
            // then; CreateDirectory does nothing if the folder already exists.
            if (directory != null)
            {
                Directory.CreateDirectory(directory);
            }

            // FileMode.Create truncates any existing file, so each run replaces the previous
            // record for this unit.
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                var serializer = new DataContractSerializer(typeof(IqAppInfo));
                serializer.WriteObject(fs, appInfo);
            }

            return true;
        }
    }
}
