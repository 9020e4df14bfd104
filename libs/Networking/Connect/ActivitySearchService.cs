using System.Threading.Tasks;
using RestSharp;

namespace Networking.Connect
{
    /// <summary>
    /// Finds the Connect activities already made from the given file ids; the caller reads the
    /// answer's JSON.
    /// </summary>
    public interface IActivitySearchService
    {
        Task<RestResponse> GetActivityMatchesAsync(string[] fileIds);
    }

    public class ActivitySearchService : ConnectClient, IActivitySearchService
    {
        public ActivitySearchService(ClientInfo clientInfo, IAuthDataProvider authDataProvider, UnitId unitId = null)
            : base(clientInfo, authDataProvider, unitId)
        {
        }

        public Task<RestResponse> GetActivityMatchesAsync(string[] fileIds) =>
            SendAsync(Method.Post, "activitylist-service/activities/matches", fileIds, null);
    }
}
