/*
 * Sends a unit's device requests to Connect through the ConnectClient helpers, building each path
 * from UnitId and authorizing with that unit's Connect sign-in. Most calls return no data, and the
 * status PUTs send an empty object so that the path names what is set. Registration is the only
 * call that maps a refused answer into its own exception type.
 */
using System;
using System.Threading.Tasks;
using Networking.Connect.Dto.DeviceService;

namespace Networking.Connect
{
    /// <summary>
    /// A unit's registration with its Connect account, and the queue of files Connect has for it.
    /// </summary>
    public interface IDeviceService
    {
        Task<RegisterDeviceResponse> RegisterDeviceWithConnectAsync(RegistrationOverride registrationOverride);

        Task SetDeviceToActiveAsync();

        Task SetPrimaryActivityTrackerAsync();

        /// <summary>
        /// The user id is passed in because this path is per user rather than per unit.
        /// </summary>
        Task<PrimaryTrainingDeviceResponse> GetPrimaryTrainingAndRegisteredDevicesAsync(long userId);

        Task SendDeviceXmlToConnectAsync();

        Task SetWifiSetupFlagAsync();

        Task<bool> GetDeviceTrueUpStatusAsync();

        Task AckDownloadAsync(long messageId);

        /// <summary>
        /// Unlike AckDownloadAsync, the path names only the message and not the unit.
        /// </summary>
        Task RemoveAppFromConnectQueue(long messageId);

        Task<string> GetConnectNicknameAsync();

        Task SetConnectNicknameAsync(string nickname);
    }

    public class ConnectDeviceService : ConnectClient, IDeviceService
    {
        public ConnectDeviceService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        /// <summary>
        /// A refused registration whose answer names its reason ({"error": "..."}) throws
        /// DeviceRegistrationException.
        /// </summary>
        public async Task<RegisterDeviceResponse> RegisterDeviceWithConnectAsync(RegistrationOverride registrationOverride)
        {
            // The when filter runs before the stack unwinds. If the body names no
            // DeviceRegistrationError member, or ReadError throws on malformed JSON (an exception
            // inside a filter counts as false), the original HttpRequestManagerException
            // propagates unchanged.
            try
            {
                return await PostAsync<RegisterDeviceResponse>($"device-service/devices/{UnitId}/registration", new { registrationOverride = registrationOverride.ToString() }).ConfigureAwait(false);
            }
            catch (HttpRequestManagerException ex) when (Enum.TryParse(ReadError(ex.Response.Content), out DeviceRegistrationError error))
            {
                throw new DeviceRegistrationException(ex.Response, error);
            }
        }

        /// <summary>
        /// Only bodies that start with '{' after leading whitespace are parsed. Plain-text or empty
        /// bodies give null, which Enum.TryParse rejects, and a JSON object without an error
        /// property also gives null.
        /// </summary>
        private static string ReadError(string content) =>
            content?.TrimStart().StartsWith("{") == true ? Newtonsoft.Json.Linq.JObject.Parse(content)["error"]?.ToString() : null;

        public Task SetDeviceToActiveAsync() => PutAsync($"device-service/devices/{UnitId}/active", new { });

        public Task SetPrimaryActivityTrackerAsync() => PutAsync($"device-service/devices/{UnitId}/primary-activity-tracker", new { });

        public Task<PrimaryTrainingDeviceResponse> GetPrimaryTrainingAndRegisteredDevicesAsync(long userId) =>
            GetAsync<PrimaryTrainingDeviceResponse>($"device-service/users/{userId}/primary-training-device");

        public Task SendDeviceXmlToConnectAsync() => PutAsync($"device-service/devices/{UnitId}/device-xml", new { });

        public Task SetWifiSetupFlagAsync() => PutAsync($"device-service/devices/{UnitId}/wifi-setup", new { });

        public Task<bool> GetDeviceTrueUpStatusAsync() => GetAsync<bool>($"device-service/devices/{UnitId}/true-up");

        public Task AckDownloadAsync(long messageId) => DeleteAsync($"device-service/devices/{UnitId}/messages/{messageId}");

        public Task RemoveAppFromConnectQueue(long messageId) => DeleteAsync($"device-service/devicemessage/message/{messageId}");

        /// <summary>
        /// The unit's name in Connect, answered as plain text.
        /// </summary>
        public async Task<string> GetConnectNicknameAsync() =>
            (await SendAsync(RestSharp.Method.Get, $"device-service/deviceregistration/device/name/{UnitId}", null, null).ConfigureAwait(false)).Content;

        /// <summary>
        /// The new name goes in the body as displayName, and the path uses the deviceregistration
        /// route, as GetConnectNicknameAsync does.
        /// </summary>
        public Task SetConnectNicknameAsync(string nickname) => PutAsync($"device-service/deviceregistration/device/{UnitId}", new { displayName = nickname });
    }
}
