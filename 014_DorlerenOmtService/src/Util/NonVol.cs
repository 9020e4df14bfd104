using System;
using System.IO;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// Where the service keeps the data that outlives it: the shared program data folder of the
    /// express service (Passkeys, Downloads, data stores and settings are made under it).
    /// </summary>
    public static class NonVol
    {
        public static string GetProgramDataPath()
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "DorlerenExpress");
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The folder of one device's data (its sync records and software backups).</summary>
        public static string GetDevicePath(uint unitId)
        {
            var path = Path.Combine(GetProgramDataPath(), unitId.ToString());
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
