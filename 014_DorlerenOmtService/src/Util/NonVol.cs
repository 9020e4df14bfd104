using System;
using System.IO;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// Where the service keeps the data that outlives it: the shared program data folder of the
    /// core service, Dorleren/CoreService (Passkeys, Downloads, data stores, settings and the
    /// devices list are made under it; the log report and the upload cache dialog read it there).
    /// </summary>
    public static class NonVol
    {
        public static string GetProgramDataPath()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "CoreService");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The folder of one device's data, Devices/&lt;unitId&gt; (its sync records and software backups).</summary>
        public static string GetDevicePath(uint unitId)
        {
            var path = Path.Combine(GetProgramDataPath(), "Devices", unitId.ToString());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
