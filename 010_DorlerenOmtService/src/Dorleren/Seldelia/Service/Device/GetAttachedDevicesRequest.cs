/*
 * Request carrying a single flag, IncludeInaccessible.
 */
namespace Dorleren.Omt.Service.Device
{
    public class GetAttachedDevicesRequest
    {
        public bool IncludeInaccessible { get; set; }
    }
}
