using System.Threading.Tasks;

namespace Networking
{
    /// <summary>
    /// Whether this computer reaches the services from the maker's own network (where full error
    /// details are shown).
    /// </summary>
    public interface IWebtoolsService
    {
        Task<bool> GetIsIntranetAsync();
    }

    public class WebtoolsService : ServiceClient, IWebtoolsService
    {
        public WebtoolsService(ClientInfo clientInfo)
            : base(LegacyOverrides.ItServicesBaseUrl, clientInfo)
        {
        }

        public Task<bool> GetIsIntranetAsync() => GetAsync<bool>("webtools/intranet");
    }
}
