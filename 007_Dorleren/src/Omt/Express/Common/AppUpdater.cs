using Dorleren.Omt.Express.Util;

namespace Dorleren.Omt.Express.Common
{
    /// <summary>
    /// The program's own update state: the version that is running now.
    /// </summary>
    public static class AppUpdater
    {
        public static string Version => AssemblyUtil.Version;
    }
}
