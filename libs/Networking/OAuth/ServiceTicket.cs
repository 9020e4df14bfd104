namespace Networking.OAuth
{
    /// <summary>
    /// A single-use SSO ticket and the service URL it was issued for.
    /// </summary>
    public class ServiceTicket
    {
        public ServiceTicket(string ticket, string serviceUrl)
        {
            Ticket = ticket;
            ServiceUrl = serviceUrl;
        }

        public string Ticket { get; }

        public string ServiceUrl { get; }
    }
}
