/*
 * Carries what the computer map install needs: the device unit, target folder, locale, map and
 * download hosts.
 */
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.UniversalMaps;

namespace Operations.Map
{
    public record UniversalMapComputerInstallOperationRequest(
        uint DeviceUnitId, 
        string BaseCampPath, 
        string Locale, 
        UniversalMap Map, 
        DownloadHosts DownloadHosts);
}
