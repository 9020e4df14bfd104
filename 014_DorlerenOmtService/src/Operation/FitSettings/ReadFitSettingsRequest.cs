using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    /// <summary>
    /// Carries only the device; it has no flag for unsupported settings.
    /// </summary>
    public class ReadFitSettingsRequest
    {
        public IDetailedDevice Device { get; set; }

        public ReadFitSettingsRequest()
        {
        }
    }
}
