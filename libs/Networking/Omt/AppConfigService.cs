using System.Collections.Generic;
using System.Threading.Tasks;
using Networking.Omt.Dto.AppConfig;

namespace Networking.Omt
{
    /// <summary>
    /// The feature rules that the maker's service sets for this program.
    /// </summary>
    public interface IAppConfig
    {
        Task<IEnumerable<AppRule>> GetAppConfigAsync();
    }

    public class AppConfigService : OmtClient, IAppConfig
    {
        public AppConfigService(ClientInfo clientInfo)
            : base(clientInfo)
        {
        }

        public async Task<IEnumerable<AppRule>> GetAppConfigAsync() =>
            await GetAsync<List<AppRule>>("app-config").ConfigureAwait(false) ?? new List<AppRule>();
    }
}
