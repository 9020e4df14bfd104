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
        public ActivitySearchService(UnitId unitId, ClientInfo clientInfo, IAuthDataProvider authDataProvider)
            : base(unitId, clientInfo, authDataProvider)
        {
        }

        public Task<RestResponse> GetActivityMatchesAsync(string[] fileIds) =>
            SendAsync(Method.Post, "activitylist-service/activities/matches", fileIds, null);
    }
}
