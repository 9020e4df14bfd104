/*
 * Posts a map update query and an activation request to the universal-maps paths, each as a JSON
 * body.
 */
using System.Threading.Tasks;
using Networking.Omt.Dto.UniversalMaps;

namespace Networking.Omt
{
    /// <summary>
    /// Map updates for a device description (GDXML), and the unlocks of the maps installed.
    /// </summary>
    public interface IUniversalMaps
    {
        Task<GetUpdatesResponse> GetUpdatesAsync(GetUpdatesRequest request);

        Task<ActivateUpdatesResponse> ActivateAsync(ActivateUpdatesRequest request);
    }

    public class UniversalMaps : OmtClient, IUniversalMaps
    {
        /// <summary>
        /// Built with client info only, so requests carry no Authorization header and error
        /// statuses throw a plain RestRequestException.
        /// </summary>
        public UniversalMaps(ClientInfo clientInfo)
            : base(clientInfo)
        {
        }

        /// <summary>
        /// The request object is serialized whole, and a null request sends no body at all.
        /// </summary>
        public Task<GetUpdatesResponse> GetUpdatesAsync(GetUpdatesRequest request) =>
            PostAsync<GetUpdatesResponse>("universal-maps/updates", request);

        public Task<ActivateUpdatesResponse> ActivateAsync(ActivateUpdatesRequest request) =>
            PostAsync<ActivateUpdatesResponse>("universal-maps/activations", request);
    }
}
