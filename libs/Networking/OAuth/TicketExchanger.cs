/*
 * Sends a single-use SSO ticket to one of three SSO token endpoints and returns the IT, Connect or
 * DI sign-in that comes back.
 */
using System.Threading.Tasks;
using Networking.Auth;

namespace Networking.OAuth
{
    /// <summary>
    /// Trades a single-use SSO ticket for a lasting sign-in.
    /// </summary>
    public interface ITicketExchanger
    {
        Task<ITAuth> GetITAuthAsync(ServiceTicket ticket);

        Task<ConnectAuth> GetConnectAuthAsync(ServiceTicket ticket);

        Task<DIAuth> GetDIAuthAsync(ServiceTicket ticket);
    }

    public class TicketExchanger : ServiceClient, ITicketExchanger
    {
        public TicketExchanger(ClientInfo clientInfo)
            : base(LegacyOverrides.SsoBaseUrl, clientInfo)
        {
        }

        /// <summary>
        /// The ServiceTicket itself is the POST body; the three methods differ only in path and
        /// result type.
        /// </summary>
        public Task<ITAuth> GetITAuthAsync(ServiceTicket ticket) => PostAsync<ITAuth>("oauth/it-token", ticket);

        public Task<ConnectAuth> GetConnectAuthAsync(ServiceTicket ticket) => PostAsync<ConnectAuth>("oauth/connect-token", ticket);

        public Task<DIAuth> GetDIAuthAsync(ServiceTicket ticket) => PostAsync<DIAuth>("oauth/di-token", ticket);
    }
}
