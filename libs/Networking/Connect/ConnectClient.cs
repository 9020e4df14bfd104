namespace Networking.Connect
{
    /// <summary>
    /// Base of the clients of the maker's Connect services (LegacyOverrides.ConnectBaseUrl); each
    /// acts for one unit and sends that unit's Connect sign-in.
    /// </summary>
    public abstract class ConnectClient : ServiceClient
    {
        private readonly IAuthDataProvider _authDataProvider;

        protected ConnectClient(UnitId unitId, ClientInfo clientInfo, IAuthDataProvider authDataProvider, string baseUrl = null)
            : base(baseUrl ?? LegacyOverrides.ConnectBaseUrl, clientInfo)
        {
            UnitId = unitId;
            _authDataProvider = authDataProvider;
        }

        protected UnitId UnitId { get; }

        protected override string AccessToken => _authDataProvider.GetConnectAuth(UnitId)?.AccessToken;
    }
}
