/*
 * Reports whether the service confirmed the message removal.
 */
namespace Dorleren.Omt.Service.Net.Connect
{
    public class RemoveAppFromConnectQueueResponse
    {
        public bool Success { get; set; }
    }
}
