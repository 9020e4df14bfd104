/*
 * Pairs a device with the language pack update to install on it, both as settable properties.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Language;
using NLog;

namespace Dorleren.Omt.Service.Operation.Language
{
    public class InstallLanguagePackRequest
    {
        public IDetailedDevice Device { get; set; }

        public LanguagePackUpdate Update { get; set; }
    }
}
