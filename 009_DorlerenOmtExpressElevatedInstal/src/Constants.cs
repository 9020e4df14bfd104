/*
 * Gives the default machine-wide install folder: CommonApplicationData\Dorleren\Maps, resolved
 * again on every access.
 */
using System;

namespace Dorleren.Omt.Express.ElevatedInstallerApi
{
    public class Constants
    {
        public static string DefaultComputerInstallPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "Maps");
    }

}
