namespace Dorleren.Omt.Express.UI.Sso
{
    /// <summary>
    /// An enum that represents authentication configurations.
    /// </summary>
    public enum TicketExchangeType
    {
        /// <summary>
        /// Identifies the connect authentication method.
        /// </summary>
        Connect,

        /// <summary>
        /// Identifies the it services authentication method.
        /// </summary>
        ITServices,
    }
}
