/*
 * Sends the Connect user's time zone, authorized with the unit's Connect sign-in. The string is
 * passed through unchecked in the body as timeZone.
 */
using System.Threading.Tasks;

namespace Networking.Connect
{
    /// <summary>
    /// Settings of the signed-in Connect user.
    /// </summary>
    public interface IUserService
    {
        Task SendTimezoneToConnectAsync(string timeZone);
    }

    public class UserService : ConnectClient, IUserService
    {
        public UserService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task SendTimezoneToConnectAsync(string timeZone) => PutAsync("userprofile-service/userprofile/timezone", new { timeZone });
    }
}
