/*
 * Reports an error event, optionally with logs and an extra message.
 */
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Event
{
    public interface IEventService
    {
        Task ReportErrorEventAsync(ErrorEventRequest errorRequest, bool sendLogs, string optionalMessage);
    }
}
