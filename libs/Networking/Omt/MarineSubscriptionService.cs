/*
 * Reads a customer's chart subscriptions, the download details of one chart, the download of
 * updated chart files named in a manifest, and the subscription unlocks. The customer GUID comes
 * wrapped in Optional. When its Value is null, the client has neither a customer nor a unit, so it
 * sends no Authorization header, and a 401 is thrown as a plain RestRequestException rather than
 * ITAuthorizationException.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.Omt.Dto.MarineSubscriptionService;

namespace Networking.Omt
{
    /// <summary>
    /// A customer's marine chart subscriptions and the files that keep them current.
    /// </summary>
    public interface IMarineSubscriptionService
    {
        Task<ChartSubscription> GetChartSubscriptions();

        Task<ChartSubscriptionDownloadInfo> GetChartSubscriptionDownloadInfo(Chart chart);

        Task<ChartFileDownloadResponse> GetUpdatedChartFileDownload(IEnumerable<ManifestFileInfo> files);

        Task<ChartSubscriptionUnlocksResponse> GetChartSubscriptionUnlocks();
    }

    public class MarineSubscriptionService : OmtClient, IMarineSubscriptionService
    {
        public MarineSubscriptionService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, Optional<CustomerGuid> customerGuid)
            : base(clientInfo, authDataProvider, customerGuid: customerGuid.Value)
        {
        }

        public Task<ChartSubscription> GetChartSubscriptions() =>
            GetAsync<ChartSubscription>("marine-subscription-service/customer/subscriptions");

        /// <summary>
        /// Only chart.ScrId is used, and a null chart throws before any request is made.
        /// </summary>
        public Task<ChartSubscriptionDownloadInfo> GetChartSubscriptionDownloadInfo(Chart chart) =>
            GetAsync<ChartSubscriptionDownloadInfo>($"marine-subscription-service/charts/{chart.ScrId}/download");

        /// <summary>
        /// The manifest entries are posted as a JSON array.
        /// </summary>
        public Task<ChartFileDownloadResponse> GetUpdatedChartFileDownload(IEnumerable<ManifestFileInfo> files) =>
            PostAsync<ChartFileDownloadResponse>("marine-subscription-service/charts/updated-files", files);

        public Task<ChartSubscriptionUnlocksResponse> GetChartSubscriptionUnlocks() =>
            GetAsync<ChartSubscriptionUnlocksResponse>("marine-subscription-service/customer/unlocks");
    }
}
