/*
 * Wraps one ErrorEvent as the body of an error-report request.
 */
namespace Dorleren.Omt.Service.Event
{
    public class ErrorEventRequest
    {
        public ErrorEvent ErrorEvent { get; set; }
    }
}
