/*
 * Builds a four-part version string once, in the static constructor, from the executing assembly's
 * file version.
 */
using System.Diagnostics;
using System.Reflection;

// ReSharper disable once CheckNamespace

namespace Dorleren.Omt.Express.Util
{
    public static class AssemblyUtil
    {
        public static readonly string Version;

        static AssemblyUtil()
        {
            var assembly = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            Version = string.Format("{0}.{1}.{2}.{3}",
                assembly.FileMajorPart,
                assembly.FileMinorPart,
                assembly.FileBuildPart,
                assembly.FilePrivatePart);
        }
    }
}
