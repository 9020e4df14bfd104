namespace Networking.Connect
{
    /// <summary>
    /// Base of the clients of the maker's Connect services (LegacyOverrides.ConnectBaseUrl); each
    /// acts for one unit (given through Func&lt;UnitId, T&gt; or registered in the scope) and sends
    /// that unit's Connect sign-in, none when no unit is given.
    /// </summary>
    public abstract class ConnectClient : ServiceClient
    {
        private readonly IAuthDataProvider _authDataProvider;

        protected ConnectClient(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId)
            : base(LegacyOverrides.ConnectBaseUrl, clientInfo)
        {
            UnitId = unitId;
            _authDataProvider = authDataProvider;
        }

        protected UnitId UnitId { get; }

        protected override string AccessToken => UnitId == null ? null : _authDataProvider.GetConnectAuth(UnitId)?.AccessToken;

        protected override RestRequestException Error(RestSharp.RestResponse response) => new HttpRequestManagerException(response);
    }
}
