/*
 * Queries and activates downloadable content for a unit, each method being one GET or POST through
 * ServiceClient under dlc-service/units. The sign-in sent is the Connect sign-in of the unit the
 * client was built for. The two methods that take a uint unitId put that number in the path
 * instead of the client's UnitId. Activations post a JSON object built from their arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Networking.Omt.Dto.DlcService;
using Networking.Omt.Dto.ShopService;

namespace Networking.Omt
{
    /// <summary>
    /// Downloadable content (safety cameras, hunting maps and other add-ons) of one unit.
    /// </summary>
    public interface IDlcService
    {
        Task<IEnumerable<ProductDetails>> GetCompatibleProductsAsync(uint unitId, string locale, string[] partNumbers);

        Task<DlcProductsStatusResponse> GetAssociatedDlcProductsStatusAsync(uint unitId, string locale);

        Task<SafetyCameraUpdateDetails[]> GetSafetyCameraUpdatesAsync(string locale, bool invalidateCache);

        Task<ProductDownloadDetails> GetProductDownloadDetailsAsync(string locale, string[] partNumbers);

        Task<FileUnlockInfo[]> ActivateProductAsync(string downloadPartNumber, string[] contentPartNumbers, string locale);

        Task<ActivateHuntViewDlcResponse> ActivateHuntViewDlcAsync(string huntViewPartNumber, IEnumerable<string> contentPartNumbers, string locale);

        Task<FileUnlockInfo> ActivateSafetyCamerasAsync(string downloadPartNumber, int regionId, string locale);
    }

    public class OmtDlcService : OmtClient, IDlcService
    {
        public OmtDlcService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        /// <summary>
        /// partNumbers is joined with commas into one query value, so ["A","B"] sends
        /// partNumbers=A,B and an empty array sends an empty value, while a null array throws from
        /// string.Join. An empty answer body is replaced with an empty list, so callers never get
        /// null.
        /// </summary>
        public async Task<IEnumerable<ProductDetails>> GetCompatibleProductsAsync(uint unitId, string locale, string[] partNumbers) =>
            await GetAsync<List<ProductDetails>>($"dlc-service/units/{unitId}/compatible-products", ("locale", locale), ("partNumbers", string.Join(",", partNumbers))).ConfigureAwait(false) ?? new List<ProductDetails>();

        public Task<DlcProductsStatusResponse> GetAssociatedDlcProductsStatusAsync(uint unitId, string locale) =>
            GetAsync<DlcProductsStatusResponse>($"dlc-service/units/{unitId}/products", ("locale", locale));

        /// <summary>
        /// invalidateCache is sent as the lowercase text true or false, as ServiceClient writes
        /// every bool.
        /// </summary>
        public Task<SafetyCameraUpdateDetails[]> GetSafetyCameraUpdatesAsync(string locale, bool invalidateCache) =>
            GetAsync<SafetyCameraUpdateDetails[]>($"dlc-service/units/{UnitId}/safety-cameras", ("locale", locale), ("invalidateCache", invalidateCache));

        /// <summary>
        /// A null locale drops that query parameter, since ServiceClient skips null values.
        /// </summary>
        public Task<ProductDownloadDetails> GetProductDownloadDetailsAsync(string locale, string[] partNumbers) =>
            GetAsync<ProductDownloadDetails>($"dlc-service/units/{UnitId}/download-details", ("locale", locale), ("partNumbers", string.Join(",", partNumbers)));

        public Task<FileUnlockInfo[]> ActivateProductAsync(string downloadPartNumber, string[] contentPartNumbers, string locale) =>
            PostAsync<FileUnlockInfo[]>($"dlc-service/units/{UnitId}/activations", new { downloadPartNumber, contentPartNumbers, locale });

        public Task<ActivateHuntViewDlcResponse> ActivateHuntViewDlcAsync(string huntViewPartNumber, IEnumerable<string> contentPartNumbers, string locale) =>
            PostAsync<ActivateHuntViewDlcResponse>($"dlc-service/units/{UnitId}/activations/huntview", new { huntViewPartNumber, contentPartNumbers, locale });

        /// <summary>
        /// regionId is written as a JSON number next to the two strings.
        /// </summary>
        public Task<FileUnlockInfo> ActivateSafetyCamerasAsync(string downloadPartNumber, int regionId, string locale) =>
            PostAsync<FileUnlockInfo>($"dlc-service/units/{UnitId}/activations/safety-cameras", new { downloadPartNumber, regionId, locale });
    }
}
