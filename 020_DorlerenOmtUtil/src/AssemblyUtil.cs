using System.Reflection;

namespace Dorleren.Omt.Util
{
    /// <summary>
    /// Facts about the running program's assemblies.
    /// </summary>
    public static class AssemblyUtil
    {
        /// <summary>
        /// The version of the program that is running (its entry assembly, else this library).
        /// </summary>
        public static string Version =>
            (Assembly.GetEntryAssembly() ?? typeof(AssemblyUtil).Assembly).GetName().Version.ToString();
    }
}
