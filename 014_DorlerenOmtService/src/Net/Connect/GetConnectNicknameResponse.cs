/*
 * Carries a device nickname decoded from a plain-text response body.
 */
namespace Dorleren.Omt.Service.Net.Connect
{
    public class GetConnectNicknameResponse
    {
        public string Nickname { get; set; }
    }
}
