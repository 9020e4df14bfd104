/*
 * Pairs an ErrorEvent with a reference code for a log-submission request.
 */
namespace Dorleren.Omt.Service.Event
{
    public class SubmitLogsRequest
    {
        public ErrorEvent ErrorEvent { get; set; }

        public string ReferenceCode { get; set; }
    }
}
