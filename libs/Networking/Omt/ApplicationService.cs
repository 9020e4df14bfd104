using System.Linq;
using System.Threading.Tasks;
using Networking.Omt.Dto.ApplicationService;

namespace Networking.Omt
{
    /// <summary>
    /// This program's own service: its notifications and the error reports it sends.
    /// </summary>
    public interface IApplicationService
    {
        Task SendErrorReport(string productKey, byte[] report, string comment);

        Task<NotificationMessage[]> GetNotificationsAsync(UnitId[] unitIds, bool ignoreMaxAge);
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
    }
}
