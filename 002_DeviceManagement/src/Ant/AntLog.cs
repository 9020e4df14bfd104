/*
 * Keeps a process-wide switch and directory for the ANT library's debug logs, set by
 * EnableLibraryLogs, and turns those logs on at most once per thread through StartLibraryLogs.
 */
using System;
using System.IO;
using ANT_Managed_Library;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.Ant
{
    /// <summary>
    /// Configures logging for the underlying .NET Standard ANT Library.
    /// </summary>
    public static class AntLog
    {
        /// <summary>
        /// Per-thread flag, so each thread calls enableDebugLogs at most once.
        /// </summary>
        [ThreadStatic] private static bool t_isLogInitializedOnThisThread;

        private static readonly ILogger _logger = Log.CreateLogger(typeof(AntLog));

        private static bool s_isLoggingEnabled;
        private static string s_logsDir;

        /// <summary>
        /// Enables the underlying driver logs.
        /// </summary>
        /// <param name="logsDir">The logging directory.</param>
        public static void EnableLibraryLogs(string logsDir)
        {
            s_isLoggingEnabled = true;
            // Normalizes the path to exactly one trailing separator, e.g. "logs//" becomes "logs/"
            // on Linux; a null logsDir throws.
            s_logsDir = $"{logsDir.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)}"
            + $@"{Path.DirectorySeparatorChar}";
        }

        internal static void StartLibraryLogs()
        {
            // Checked before the thread flag, so calls made before logging is enabled do not mark
            // the thread as done.
            if (!s_isLoggingEnabled)
            {
                return;
            }

            if (t_isLogInitializedOnThisThread)
            {
                return;
            }

            // Set before the attempt, so a thread whose enable failed with an IOException does not
            // retry.
            t_isLogInitializedOnThisThread = true;

            // We only have a single logsDir.
            try
            {
                ANT_Common.enableDebugLogs(s_logsDir);
            }
            catch (IOException ex)
            {
                _logger.LogWarning(ex, "Could not enable ANT logs.");
            }
        }
    }
}
