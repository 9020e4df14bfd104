namespace Dorleren.Omt.Service.Update.Connect
{
    using System.Threading.Tasks;
    using Dorleren.Omt.Service.Operation.Sync.Download;
    using Networking;
    using Networking.Connect;

    /// <summary>
    /// The Connect queue of a unit: the device messages (files) that Connect holds for it, read from the device service
    /// with the unit's Connect sign-in; each is acknowledged by the device service's AckDownloadAsync once on the device.
    /// </summary>
    public class ConnectQueueClient : ConnectClient
    {
        public ConnectQueueClient(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<DeviceMessagesResponse> GetDeviceMessagesAsync() => GetAsync<DeviceMessagesResponse>($"device-service/devices/{UnitId}/messages");
    }
}
