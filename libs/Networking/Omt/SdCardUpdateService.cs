/*
 * Sends an SD card's identity file to the sd-card-update service to learn what the card is and
 * which update or reinstall it can take, and to activate one. It also registers a card to the
 * customer by its GUID. The card file is posted as the whole JSON body, and Newtonsoft writes a
 * byte array as a base64 string.
 */
using System;
using System.Threading.Tasks;
using Networking.Omt.Dto.SdCardUpdateService;

namespace Networking.Omt
{
    /// <summary>
    /// Updatable map SD cards: what a card is (from its signed identity file), its updates and
    /// reinstalls, and their activation.
    /// </summary>
    public interface ISdCardUpdateService
    {
        Task<DisplayInfoResponse> GetDisplayInfoAsync(byte[] cardFile);

        Task<SdCardUpdateResponse> GetUpdateAsync(byte[] cardFile, bool useCache);

        Task<SdCardUpdateResponse> GetReinstallAsync(byte[] cardFile, bool useCache);

        Task RegisterSdCardAsync(Guid cardId);

        Task<SdCardActivationResponse> ActivateAsync(byte[] signedCardFile, string identifier);
    }

    public class SdCardUpdateService : OmtClient, ISdCardUpdateService
    {
        public SdCardUpdateService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, Optional<CustomerGuid> customerGuid)
            : base(clientInfo, authDataProvider, customerGuid: customerGuid.Value)
        {
        }

        public Task<DisplayInfoResponse> GetDisplayInfoAsync(byte[] cardFile) =>
            PostAsync<DisplayInfoResponse>("sd-card-update-service/display-info", cardFile);

        /// <summary>
        /// useCache is sent as the query value true or false. Updates and reinstalls share one
        /// answer type and differ only by path.
        /// </summary>
        public Task<SdCardUpdateResponse> GetUpdateAsync(byte[] cardFile, bool useCache) =>
            PostAsync<SdCardUpdateResponse>("sd-card-update-service/updates", cardFile, ("useCache", useCache));

        public Task<SdCardUpdateResponse> GetReinstallAsync(byte[] cardFile, bool useCache) =>
            PostAsync<SdCardUpdateResponse>("sd-card-update-service/reinstalls", cardFile, ("useCache", useCache));

        /// <summary>
        /// An empty anonymous object still posts the body {}, and any answer content is read into
        /// object and dropped.
        /// </summary>
        public Task RegisterSdCardAsync(Guid cardId) =>
            PostAsync<object>($"sd-card-update-service/cards/{cardId}/registration", new { });

        public Task<SdCardActivationResponse> ActivateAsync(byte[] signedCardFile, string identifier) =>
            PostAsync<SdCardActivationResponse>("sd-card-update-service/activations", new { signedCardFile, identifier });
    }
}
