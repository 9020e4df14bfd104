using System;

namespace Networking.Auth
{
    /// <summary>
    /// The sign-in of a customer account with the maker's IT services, got for an SSO ticket.
    /// </summary>
    public class ITAuth
    {
        public Guid CustomerId { get; set; }

        public string AccessToken { get; set; }

        public DateTime ExpiresAt { get; set; }
    }

    /// <summary>
    /// The sign-in of a unit's Connect account, got for an SSO ticket.
    /// </summary>
    public class ConnectAuth
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime ExpiresAt { get; set; }
    }

    /// <summary>
    /// The sign-in of a unit with the device-identity service, got for an SSO ticket.
    /// </summary>
    public class DIAuth
    {
        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime ExpiresAt { get; set; }
    }
}
