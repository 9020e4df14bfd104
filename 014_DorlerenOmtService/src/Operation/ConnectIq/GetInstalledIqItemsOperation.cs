/*
 * Produces the list of Connect IQ store and preloaded apps for a connected device. RunAsync waits
 * to be acquired, fetches the device, and tries TryReadIqInputFile first. Only when that returns
 * false does it deserialize the output-direction protobuf file and hand it to the
 * IqOperationExtensions parsers. The input path pairs the pending UpdateInstalledAppRequest with
 * an IqAppInfo XML file, because names, file names, versions and sizes come from that XML rather
 * than from the request. Both paths build the response from preloaded apps, store apps and an
 * ordered id list.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DeviceXmlUtil;
using TELDARIO.Proto.ConnectIQInstalledApps;
using TELDARIO.Proto.Smart;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.ConnnectIq;
using Dorleren.Omt.Service.Shared.Analytics;
using NLog;
using ProtoBuf;
using Serializer = ProtoBuf.Serializer;

namespace Dorleren.Omt.Service.Operation.ConnectIq
{
    /// <summary>
    /// Reads installed IQ apps from the pending update file if one exists, otherwise it reads from the device's out file
    /// </summary>
    public class GetInstalledIqItemsOperation : OperationBase<GetInstalledIqItemsResponse>
    {
        private static readonly Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        private readonly IDeviceIO m_io;
        private readonly IDeviceService m_deviceService;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GetInstalledIqItemsOperation"/> class.
        /// </summary>
        /// <param name="deviceIO"> The device io. </param>
        /// <param name="deviceService"> The device Service. </param>
        /// <param name="itemsRequest"> The item request. </param>
        public GetInstalledIqItemsOperation(IDeviceIO deviceIO, IDeviceService deviceService, GetInstalledIqItemsRequest itemsRequest)
            : base(itemsRequest.Device, deviceService, OperationType.PrepareGarage, (ITelemetryClient)null, false)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (deviceIO == null)
            {
                throw new ArgumentNullException("deviceIO");
            }

            if (itemsRequest == null)
            {
                throw new ArgumentNullException("itemsRequest");
            }

            m_io = deviceIO;
            m_deviceService = deviceService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Executes the <see cref="GetInstalledIqItemsOperation"/> operation.
        /// </summary>
        /// <param name="cancelToken">Cancellation token</param>
        /// <returns>A Task once operation is done. The result of the operation represents success or failure.</returns>
        protected override async Task<GetInstalledIqItemsResponse> RunAsync(CancellationToken cancelToken)
        {
            // Device access begins only after WhenAcquiredAsync completes; a null device from
            // GetDeviceAsync means no connection and ends the operation with an IOException.
            await WhenAcquiredAsync();
            var device = await GetDeviceAsync(cancelToken);

            if (device == null) throw new IOException("The device is not connected.  UpdateInstalledIqItemsOperation requires device connection");

            #region Read the input file first
            GetInstalledIqItemsResponse response;
            // The input file wins when it yields a response, and the out file is then never
            // opened. A false result covers a missing file, a file without an update request, and
            // an unreadable app-info XML; all three fall through to the out file.
            if (TryReadIqInputFile(device, out response))
            {
                return response;
            }
            #endregion

            #region Read the out file
            var xmlPath = device.XmlDevice.GetDataTypePath("IQAppsConfiguration", TransferDirection.OutputFromUnit);

            // GetDataTypePath gives null when the device description has no output-direction
            // IQAppsConfiguration entry, so the operation fails here instead of reading a path.
            if (xmlPath == null) throw new InvalidOperationException("The device does not contain a Connect IQ Configuration Out Data Type.");

            GetInstalledAppsResponse proto = null;
            using (Stream stream = m_io.ReadFileInternal(device.MountPoint, xmlPath))
            {
                // The file holds a Smart envelope and only its installed-apps service response is
                // used; any missing level leaves proto null, so the IOException below is thrown.
                var smart = Serializer.Deserialize<Smart>(stream);
                if (smart != null && smart.connect_iq_installed_apps_service != null)
                {
                    proto = smart.connect_iq_installed_apps_service.GetInstalledAppsResponse;
                }
            }

            if (proto == null) throw new IOException("Could not read the connect iq out.bin.");

            // The parsers are iterators, so apps are decoded and split by IsPreloaded only when
            // the response or its consumer enumerates them, not here.
            var preloadedApps = proto.ParseIqPreloadedApps();
            var storeApps = proto.ParseIqStoreApps();
            // Keeps every 16-byte id in device order, preloaded and store alike, decoded with the
            // same CreateBigEndianGuid call as the parsers so the entries match the parsed apps'
            // ids.
            var orderedStoreApps = proto.InstalledApps.Where(x => x.StoreAppId.Length == 16).Select(x => x.StoreAppId.CreateBigEndianGuid());

            #endregion

            return new GetInstalledIqItemsResponse(storeApps, preloadedApps, orderedStoreApps);
        }

        /// <summary>
        /// Returns true only when three things hold: the input-to-unit file exists, it deserializes
        /// to a Smart with an UpdateInstalledAppRequest, and the unit's IqAppInfo XML can be read.
        /// Every other case sets itemsResponse to null and returns false.
        /// </summary>
        private bool TryReadIqInputFile(IDevice device, out GetInstalledIqItemsResponse itemsResponse)
        {
            var xmlPath = device.XmlDevice.GetDataTypePath("IQAppsConfiguration", TransferDirection.InputToUnit);
            if (m_io.FileExistsInternal(device.MountPoint, xmlPath))
            {
                Smart smart;
                using (Stream stream = m_io.ReadFileInternal(device.MountPoint, xmlPath))
                {
                    smart = Serializer.Deserialize<Smart>(stream);
                }

                if (smart != null && smart.connect_iq_installed_apps_service != null && smart.connect_iq_installed_apps_service.UpdateInstalledAppRequest != null)
                {
                    var request = smart.connect_iq_installed_apps_service.UpdateInstalledAppRequest;

                    #region Read the ConnectIq Info
                    var path = IqUtils.GetConnectIqAppInfoPath(device.UnitID);
                    IqAppInfo appInfo;
                    try
                    {
                        using (var xmlReader = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            var serializer = new DataContractSerializer(typeof(IqAppInfo));
                            appInfo = (IqAppInfo)serializer.ReadObject(xmlReader);
                        }
                    }
                    catch (Exception e)
                    {
                        // Failures are logged as warnings rather than rethrown, so a missing or
                        // corrupt info file makes RunAsync read the device's out file instead.
                        Logger.Warn(e, "Failed to parse IQApp info xml file.");
                        itemsResponse = null;
                        return false;
                    }
                    #endregion

                    //updates were already done, we can read the stored proto
                    var preloadedApps = request.ParseIqPreloadedApps(appInfo);
                    var storeApps = request.ParseIqStoreApps(appInfo);
                    // Same ordering rule as the out-file path, but the update request names the id
                    // field AppId instead of StoreAppId.
                    var orderedStoreApps = request.InstalledApps.Where(x => x.AppId.Length == 16).Select(x => x.AppId.CreateBigEndianGuid());
                    itemsResponse = new GetInstalledIqItemsResponse(storeApps, preloadedApps, orderedStoreApps);
                    return true;
                }
            }

            itemsResponse = null;
            return false;
        }
        #endregion
    }
}
