namespace Dorleren.Omt.Shared.Net.OAuth
{
    /// <summary>
    /// An access token of the IT services, sent as the bearer of a request.
    /// </summary>
    public class ITServicesToken
    {
        public string AccessToken { get; set; }
    }
}
