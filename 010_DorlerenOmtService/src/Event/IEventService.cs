/*
 * Session-based WCF contract for reporting error events and submitting logs. ReportErrorEventAsync
 * takes an error request, a flag that controls whether logs are sent, and an optional message.
 * SubmitLogsAsync returns a response and, unlike the report call, can also fault with
 * CustomServerErrorFault.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Faults;

namespace Dorleren.Omt.Service.Event
{
  [ServiceContract(SessionMode = SessionMode.Required)]
  [ServiceKnownType (typeof (ErrorEvent))]
  [ServiceKnownType (typeof (ExceptionInfo))]
  public interface IEventService
  {
    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    Task ReportErrorEventAsync(ErrorEventRequest errorRequest, bool sendLogs, string optionalMessage);

    [OperationContract]
    [FaultContract(typeof (ServiceFault))]
    [FaultContract(typeof (CustomServerErrorFault))]
    Task<SubmitLogsResponse> SubmitLogsAsync(SubmitLogsRequest request);
  }
}
