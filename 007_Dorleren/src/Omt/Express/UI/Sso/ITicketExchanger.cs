using System;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Sso
{
    /// <summary>
    /// Represents a service that can exchange an authentication ticket for an account.
    /// </summary>
    public interface ITicketExchanger
    {
        /// <summary>
        /// Exchanges a ticket for an account.
        /// </summary>
        /// <param name="serviceUrl">The service url for which the ticket was generated.</param>
        /// <param name="ticket">The ticket to be exchanged.</param>
        /// <param name="isCreatingAccount">Whether or not the user is requesting to create
        /// a new account.</param>
        /// <returns>The result of logging in.</returns>
        Task<ILoginResult> ExchangeTicketAsync(String serviceUrl, String ticket, Boolean isCreatingAccount);
    }
}
