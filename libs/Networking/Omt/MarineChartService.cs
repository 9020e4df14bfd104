/*
 * Reads a customer's charts, the content of a card (GMA), and the unlocks and manifest of a
 * sellable chart region, and redeems a chart download. Each of these is one GET or POST through
 * ServiceClient. The customer GUID makes each request carry that customer's sign-in. Only the
 * customer chart list is kept in the instance between calls.
 */
using System.Threading.Tasks;
using Networking.Omt.Dto.MarineChartService;

namespace Networking.Omt
{
    /// <summary>
    /// The marine charts of a customer and of the cards (GMAs) that a device holds.
    /// </summary>
    public interface IMarineChartService
    {
        Task<ChartsForCustomerResponse> GetChartsForCustomerAsync(string locale, bool bypassCache = false);

        Task<GmaContent> GetGmaContentAsync(string locale, string gma);

        Task<RedeemChartResponse> RedeemChartAsync(string downloadPartNumber);

        Task<ChartUnlocksResponse> GetChartUnlocksAsync(string sellableChartRegionId);

        Task<ChartManifestResponse> GetChartManifestAsync(string locale, string sellableChartRegionId);
    }

    public class MarineChartService : OmtClient, IMarineChartService
    {
        /// <summary>
        /// Holds the last chart list fetched for the life of the instance. It is not keyed by
        /// locale, so a later call with another locale gets the earlier locale's list unless
        /// bypassCache is set.
        /// </summary>
        private ChartsForCustomerResponse _chartsForCustomer;

        public MarineChartService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, CustomerGuid customerGuid = null)
            : base(clientInfo, authDataProvider, customerGuid: customerGuid)
        {
        }

        /// <summary>
        /// The answer of an earlier call is given again unless bypassCache asks the service anew.
        /// </summary>
        public async Task<ChartsForCustomerResponse> GetChartsForCustomerAsync(string locale, bool bypassCache = false)
        {
            // An empty answer body is read as null and stored, which leaves the field null, so the
            // next call asks the service again.
            if (bypassCache || _chartsForCustomer == null)
            {
                _chartsForCustomer = await GetAsync<ChartsForCustomerResponse>("marine-chart-service/customer/charts", ("locale", locale)).ConfigureAwait(false);
            }

            return _chartsForCustomer;
        }

        public Task<GmaContent> GetGmaContentAsync(string locale, string gma) =>
            GetAsync<GmaContent>($"marine-chart-service/gmas/{gma}", ("locale", locale));

        /// <summary>
        /// The part number is posted inside a JSON object, as {"downloadPartNumber": ...}.
        /// </summary>
        public Task<RedeemChartResponse> RedeemChartAsync(string downloadPartNumber) =>
            PostAsync<RedeemChartResponse>("marine-chart-service/customer/redemptions", new { downloadPartNumber });

        public Task<ChartUnlocksResponse> GetChartUnlocksAsync(string sellableChartRegionId) =>
            GetAsync<ChartUnlocksResponse>($"marine-chart-service/charts/{sellableChartRegionId}/unlocks");

        public Task<ChartManifestResponse> GetChartManifestAsync(string locale, string sellableChartRegionId) =>
            GetAsync<ChartManifestResponse>($"marine-chart-service/charts/{sellableChartRegionId}/manifest", ("locale", locale));
    }
}
