using System.Linq;
using System.Threading.Tasks;
using Networking.Omt.Dto.ApplicationService;

namespace Networking.Omt
{
    /// <summary>
    /// This program's own service: its notifications, the error reports it sends and its own updates.
    /// </summary>
    public interface IApplicationService
    {
        Task SendErrorReport(string productKey, byte[] report, string comment);

        Task<NotificationMessage[]> GetNotificationsAsync(UnitId[] unitIds, bool ignoreMaxAge);

        /// <summary>
        /// The application's update newer than the given version, or null when there is none.
        /// </summary>
        Task<ApplicationUpdateResponse> GetApplicationUpdateAsync(string applicationName, string version, string locale);
    }

    public class ApplicationService : OmtClient, IApplicationService
    {
        public ApplicationService(ClientInfo clientInfo)
            : base(clientInfo)
        {
        }

        public Task SendErrorReport(string productKey, byte[] report, string comment) =>
            PostAsync<object>("application-service/error-reports", new { productKey, report, comment });

        public async Task<NotificationMessage[]> GetNotificationsAsync(UnitId[] unitIds, bool ignoreMaxAge) =>
            await GetAsync<NotificationMessage[]>("application-service/notifications", ("unitIds", string.Join(",", unitIds.Select(i => i.ToString()))), ("ignoreMaxAge", ignoreMaxAge)).ConfigureAwait(false)
            ?? new NotificationMessage[0];

        public Task<ApplicationUpdateResponse> GetApplicationUpdateAsync(string applicationName, string version, string locale) =>
            GetAsync<ApplicationUpdateResponse>($"application-service/applications/{applicationName}/updates", ("version", version), ("locale", locale));
    }
}
