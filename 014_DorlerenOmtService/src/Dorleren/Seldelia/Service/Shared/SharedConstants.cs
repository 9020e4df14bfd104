/*
 * Gathers service-wide names, status messages, a window message id, a data store key and the
 * auto-update config path.
 */
using System;
using System.IO;

namespace Dorleren.Omt.Service.Shared
{
    public static class SharedConstants
    {
        public const string WindowsServiceName = "Dorleren Device Interaction Service";
        public const string WindowsServiceDisabled = "DI Service is disabled";
        public const string WindowsServiceUacDenied = "DI Service UAC request denied";
        public const string WindowsServiceTimeout = "DI Service start request timed out";
        /// <summary>
        /// Equals the Win32 value 0x0219.
        /// </summary>
        public const int WM_DEVICECHANGE = 537;
        public const string CompletedUpdatesDataStoreId = "Dorleren.Omt.Service.Update.CompletedUpdates";
        /// <summary>
        /// Not const: the path is built at runtime under the common application data folder.
        /// </summary>
        public static string AutoUpdateConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\CoreService\autoupdate.config");
    }
}
