/*
 * Builds the folder paths where device backups are stored. A base folder comes from the BackupPath
 * setting, or from My Documents when that setting is blank, with Dorleren\Backups appended. Under
 * it, each device gets candidate subfolders keyed by serial number and by unit id.
 * GetCurrentBackupPath picks the first candidate, and GetBackupDateFolder names a single backup
 * run by its time.
 */
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Util.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    using Settings = Dorleren.Omt.Express.Properties.Settings;

    public static class BackupUtil
    {
        public static readonly string DefaultBackupPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        private const string DorlerenBackupPath = @"Dorleren\Backups";

        public static string GetBaseBackupPath()
        {
            var basePath = Settings.Default.BackupPath;

            var path = string.IsNullOrWhiteSpace(basePath) ? DefaultBackupPath : basePath;

            // Appends Dorleren\Backups unless the path already ends with it, ignoring trailing
            // backslashes. Example: "D:\Dorleren\Backups\" is kept, "D:\Data" becomes
            // "D:\Data\Dorleren\Backups".
            return !path.TrimEnd('\\').EndsWith(DorlerenBackupPath, StringComparison.InvariantCulture) ? PathUtil.SafeCombine(path, DorlerenBackupPath) : path;
        }

        public static string GetCurrentBackupPath(IClientDevice device)
        {
            // The unit id path is always added, so First never sees an empty sequence; the
            // serial-number path comes first whenever the serial is not blank.
            return GetAllBackupPaths(device).First();
        }

        public static IEnumerable<string> GetAllBackupPaths(IClientDevice device)
        {
            var paths = new List<string>();
            var basePath = GetBaseBackupPath();

            if (!string.IsNullOrWhiteSpace(device.SerialNumber))
            {
                paths.Add(PathUtil.SafeCombine(basePath, device.SerialNumber));
            }
            paths.Add(PathUtil.SafeCombine(basePath, device.UnitId.ToString(CultureInfo.InvariantCulture)));

            // Distinct drops the second entry when the serial number and the unit id text give the
            // same path.
            return paths.Distinct();
        }

        public static string GetBackupDateFolder()
        {
            // Uses local time, with dots in place of colons because Windows file names cannot
            // contain colons.
            return DateTime.Now.ToString("yyyy-MM-dd (HH.mm.ss)");
        }
    }
}
