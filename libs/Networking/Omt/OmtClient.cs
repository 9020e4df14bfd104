namespace Networking.Omt
{
    /// <summary>
    /// Base of the clients of the maker's OMT services (LegacyOverrides.OmtBaseUrl); a client made
    /// for a unit or a customer sends that one's stored sign-in.
    /// </summary>
    public abstract class OmtClient : ServiceClient
    {
        private readonly IAuthDataProvider _authDataProvider;
        private readonly UnitId _unitId;
        private readonly CustomerGuid _customerGuid;

        protected OmtClient(ClientInfo clientInfo, IAuthDataProvider authDataProvider = null, UnitId unitId = null, CustomerGuid customerGuid = null)
            : base(LegacyOverrides.OmtBaseUrl, clientInfo)
        {
            _authDataProvider = authDataProvider;
            _unitId = unitId;
            _customerGuid = customerGuid;
        }

        protected UnitId UnitId => _unitId;

        protected override string AccessToken =>
            _customerGuid != null ? _authDataProvider?.GetITAuth(_customerGuid)?.AccessToken
            : _unitId != null ? _authDataProvider?.GetConnectAuth(_unitId)?.AccessToken
            : null;

        /// <summary>
        /// A customer's call that the service refuses for want of a sign-in throws
        /// ITAuthorizationException.
        /// </summary>
        protected override RestRequestException Error(RestSharp.RestResponse response) =>
            _customerGuid != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized
                ? new ITAuthorizationException(response)
                : base.Error(response);
    }
}
