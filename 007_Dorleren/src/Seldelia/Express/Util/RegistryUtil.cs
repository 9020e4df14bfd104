/*
 * Checks whether a program is installed by searching the machine-wide uninstall entries for a
 * matching display name.
 */
using Microsoft.Win32;

namespace Dorleren.Omt.Express.Util
{
    public static class RegistryUtil
    {
        public static bool IsApplicationInstalled(string applicationName)
        {
            // Both views are searched because on 64-bit Windows, 64-bit and 32-bit installers
            // write their uninstall entries to separate registry views.
            RegistryView[] registryViews = { RegistryView.Registry64, RegistryView.Registry32 };
            foreach (var registryView in registryViews)
            {
                using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
                {
                    using (var key = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall"))
                    {
                        // A view without the uninstall key is skipped instead of failing.
                        if (key is null)
                        {
                            continue;
                        }

                        foreach (string subKey_name in key.GetSubKeyNames())
                        {
                            using (var subKey = key.OpenSubKey(subKey_name))
                            {
                                // A subkey that cannot be opened is skipped.
                                if (subKey is null)
                                {
                                    continue;
                                }

                                // The match is on the whole name and ignores case, so "editor"
                                // finds "Editor" but not "Editor 2". An entry without DisplayName
                                // gives null and matches only when applicationName is null too.
                                if (string.Equals(subKey.GetValue("DisplayName")?.ToString(), applicationName, System.StringComparison.OrdinalIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}
