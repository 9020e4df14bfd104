/*
 * Builds a short OS version string from the major and minor version numbers and the service pack
 * text.
 */
using System;

namespace Dorleren.Omt.Service.Shared
{
    public static class EnvironmentUtil
    {
        public static string GetOSVersion()
        {
            var os = System.Environment.OSVersion;
            var version = os.Version;
            // Version 6.1 gives 601, and 10.0 gives 1000.
            var osNum = version.Major * 100 + version.Minor;
            return $"{osNum} {os.ServicePack}";
        }
    }
}
