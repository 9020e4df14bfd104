/*
 * Reads one unit's display info and manuals and registers a contact for it. All three go under the
 * path of the unit the client was built for and carry that unit's Connect sign-in.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.Omt.Dto.UnitService;

namespace Networking.Omt
{
    /// <summary>
    /// What the maker's unit service knows about one unit.
    /// </summary>
    public interface IUnitService
    {
        Task<UnitDisplayInfo> GetUnitDisplayInfoAsync(string partNumber = null);

        Task<IReadOnlyList<UnitManual>> GetUnitManualsAsync();

        Task RegisterContactForUnitAsync(RegisterContactForUnitRequest request);
    }

    public class UnitService : OmtClient, IUnitService
    {
        public UnitService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        /// <summary>
        /// A null partNumber, the default, leaves the query parameter out, so the request goes to
        /// .../display-info with no query.
        /// </summary>
        public Task<UnitDisplayInfo> GetUnitDisplayInfoAsync(string partNumber = null) =>
            GetAsync<UnitDisplayInfo>($"unit-service/units/{UnitId}/display-info", ("partNumber", partNumber));

        /// <summary>
        /// An empty answer is replaced with an empty list.
        /// </summary>
        public async Task<IReadOnlyList<UnitManual>> GetUnitManualsAsync() =>
            await GetAsync<List<UnitManual>>($"unit-service/units/{UnitId}/manuals").ConfigureAwait(false) ?? new List<UnitManual>();

        public Task RegisterContactForUnitAsync(RegisterContactForUnitRequest request) =>
            PostAsync<object>($"unit-service/units/{UnitId}/contacts", request);
    }
}
