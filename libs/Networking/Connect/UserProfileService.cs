/*
 * Reads and sets the Connect profile tied to the client's unit. The paths carry no unit or user
 * id, and the account is named only by the unit's Connect sign-in that ConnectClient sends.
 */
using System.Threading.Tasks;
using Networking.Auth;
using Networking.Connect.Dto.UserProfileService;

namespace Networking.Connect
{
    /// <summary>
    /// The Connect account that a unit is signed in with.
    /// </summary>
    public interface IUserProfileService
    {
        Task<ConnectAccount> GetConnectAccountAsync();

        Task<ConnectSocialProfile> GetConnectSocialProfileAsync();

        Task<ConnectUserData> GetConnectUserSettingsAsync();

        Task<UserLocation> GetUserLocationAsync();

        Task SetPrimaryTrainingDeviceAsync(uint unitId);

        Task<string[]> SetUserRoleMarineAsync(ConnectAuth auth);
    }

    public class UserProfileService : ConnectClient, IUserProfileService
    {
        public UserProfileService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<ConnectAccount> GetConnectAccountAsync() => GetAsync<ConnectAccount>("userprofile-service/account");

        public Task<ConnectSocialProfile> GetConnectSocialProfileAsync() => GetAsync<ConnectSocialProfile>("userprofile-service/socialProfile");

        public Task<ConnectUserData> GetConnectUserSettingsAsync() => GetAsync<ConnectUserData>("userprofile-service/userprofile/user-settings");

        public Task<UserLocation> GetUserLocationAsync() => GetAsync<UserLocation>("userprofile-service/userprofile/location");

        /// <summary>
        /// The uint unitId parameter is sent in the body as unitId and is separate from the
        /// client's UnitId property.
        /// </summary>
        public Task SetPrimaryTrainingDeviceAsync(uint unitId) =>
            PutAsync("userprofile-service/userprofile/primary-training-device", new { unitId });

        /// <summary>
        /// The body carries the given auth's access token, while the request itself is authorized
        /// with the unit's sign-in from ConnectClient, so the two tokens may differ.
        /// </summary>
        public Task<string[]> SetUserRoleMarineAsync(ConnectAuth auth) =>
            PostAsync<string[]>("userprofile-service/userprofile/roles/marine", new { auth.AccessToken });
    }
}
