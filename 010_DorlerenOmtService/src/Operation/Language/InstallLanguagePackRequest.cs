using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Language;

namespace Dorleren.Omt.Service.Operation.Language
{
    /// <summary>
    /// Carries the device and the language pack update to install on it.
    /// </summary>
    public class InstallLanguagePackRequest
    {
        public IDetailedDevice Device { get; set; }
        public LanguagePackUpdate Update { get; set; }
    }
}
