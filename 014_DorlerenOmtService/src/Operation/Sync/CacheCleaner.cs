/*
 * Uploads a device's XML through the connect device service only when it differs from the copy
 * recorded at the last upload. After uploading, it records the new copy and deletes a separate
 * data store for completed updates. The record is kept in a per-device data store under a fixed
 * id, read with GetDataStoreAsync and written with SetDataStoreAsync.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Networking.Connect;

namespace Dorleren.Omt.Service.Operation.Sync
{
    public class CacheCleaner : ICacheCleaner
    {
        private const string DataStoreId = "Dorleren.Omt.Service.Operation.Sync.CacheCleaner";
        private const string LastUploadedXml = "LastUploadedXml";
        private readonly Dorleren.Omt.Service.Device.IDeviceService m_deviceService;
        private readonly Networking.Connect.IDeviceService _connectDeviceService;

        public CacheCleaner(Dorleren.Omt.Service.Device.IDeviceService deviceService, Networking.Connect.IDeviceService connectDeviceService)
        {
            m_deviceService = deviceService;
            _connectDeviceService = connectDeviceService;
        }

        public async Task<bool> ClearCacheAsync(IDevice device)
        {
            var getRequest = new GetDataStoreRequest { Device = device, DataStoreId = DataStoreId };
            var getDataStoreResponse = await m_deviceService.GetDataStoreAsync(getRequest);
            var lastUploadedDeviceXml = getDataStoreResponse.DataStore.GetString(LastUploadedXml);
            // An empty or whitespace stored value never counts as a match, so a device with no
            // record is always uploaded.
            if (!string.IsNullOrWhiteSpace(lastUploadedDeviceXml) && lastUploadedDeviceXml == device.DeviceXml)
            {
                // Device.xml hasn't changed since the last time it was uploaded, so no need to clear the cache.
                return false;
            }

            // The send comes before the record is written, so if it throws, the old record stays
            // and the next call retries the upload.
            await _connectDeviceService.SendDeviceXmlToConnectAsync();

            var setDataStoreRequest = new SetDataStoreRequest { Device = device, DataStoreId = DataStoreId };
            var dataStore = new DataStore();
            dataStore.AddString(LastUploadedXml, device.DeviceXml);
            setDataStoreRequest.DataStore = dataStore;
            await m_deviceService.SetDataStoreAsync(setDataStoreRequest);

            // This data store makes it so that we'll send firmware update status every time we sync.
            await m_deviceService.RemoveDataStoreAsync(device.UnitID, "Dorleren.Omt.Service.Update.CompletedUpdates");

            // True means the XML was sent and recorded; false means nothing was sent or changed.
            return true;
        }
    }
}
