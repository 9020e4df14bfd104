/*
 * Positional record carrying only the device whose ephemeris update is requested.
 */
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FileTransfer
{
    public record UpdateEphemerisRequest(IDetailedDevice Device);
}
