/*
 * Maps the profile JSON: "userProfilePk" becomes UserId, "userName" becomes Username and
 * "emailAddress" becomes Email.
 */
using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetConnectAccountResponse
    {
        [JsonProperty("userProfilePk")]
        public long UserId { get; set; }

        [JsonProperty("userName")]
        public string Username { get; set; }

        [JsonProperty("emailAddress")]
        public string Email { get; set; }
    }
}
