using System;
using System.IO;

namespace Dorleren.Omt.Service.Shared
{
    /// <summary>
    /// Shared static constants
    /// </summary>
    public static class SharedConstants
    {
        /// <summary>
        /// The windows service name as set in the ServiceControl .wxs element
        /// </summary>
        public const string WindowsServiceName = "Dorleren Device Interaction Service";

        /// <summary>
        /// The path to the autoupdate.config file
        /// </summary>
        public static string AutoUpdateConfigFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\CoreService\autoupdate.config");
    }
}
