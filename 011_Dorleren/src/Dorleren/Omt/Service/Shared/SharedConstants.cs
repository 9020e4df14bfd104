/*
 * Holds names, user-facing status messages and paths shared by the device interaction service.
 * AutoUpdateConfigFile sits under the machine-wide application data folder. WM_DEVICECHANGE is the
 * Windows message identifier sent on device changes.
 */
using System.IO;

namespace Dorleren.Omt.Service.Shared
{
    public static class SharedConstants
    {
        public const string WindowsServiceName = "Dorleren Device Interaction Service";
        public static string AutoUpdateConfigFile = Path.Combine(
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData),
            "Dorleren\\CoreService\\autoupdate.config" );

        public const string WindowsServiceDisabled = "DI Service is disabled";
        public const string WindowsServiceUacDenied = "DI Service UAC request denied";
        public const string WindowsServiceTimeout = "DI Service start request timed out";

        public const int WM_DEVICECHANGE = 0x00219;
        public const string CompletedUpdatesDataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates";
    }
}
