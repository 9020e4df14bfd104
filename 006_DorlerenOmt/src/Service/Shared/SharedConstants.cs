/*
 * Holds the service name and the exception messages that ServiceControlUtil throws, so callers can
 * match those messages. Also holds the WM_DEVICECHANGE message id, a data store id and the
 * auto-update config path.
 */
using System.IO;

namespace Dorleren.Omt.Service.Shared
{
    public static class SharedConstants
    {
		// Windows service name
		public const string WindowsServiceName = "Dorleren Device Interaction Service";
		public const string WindowsServiceDisabled = "DI Service is disabled";
		public const string WindowsServiceUacDenied = "DI Service UAC request denied";
		public const string WindowsServiceTimeout = "DI Service start request timed out";

		// WM_DEVICECHANGE message
		public const int WM_DEVICECHANGE = 0x0219;

        // Data Store Id
        public const string CompletedUpdatesDataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates";

        /// <summary>
        /// Unlike the const fields, this path is computed when the type is initialized and is a
        /// writable static field.
        /// </summary>
        public static string AutoUpdateConfigFile = Path.Combine(
        System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), @"Dorleren\CoreService\autoupdate.config");
    }
}
