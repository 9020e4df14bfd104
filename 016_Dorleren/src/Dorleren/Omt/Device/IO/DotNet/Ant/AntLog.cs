/*
 * Formats and logs ANT failure messages, and turns on debug logging in the native ANT library.
 * Exception and Response build a message from the caller's text, the exception message or response
 * code, and a device tag. They log that message and return the same string, so callers can reuse
 * it as exception text. CommandPipeResponse builds a similar string but does not log it.
 * StartLibraryLogs does nothing until EnableLibraryLogs has been called, and after that it turns
 * native logging on at most once per thread. LogProcesses records which of a fixed set of
 * ANT-related applications are running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using NLog;
using Print = ANT_Managed_Library.ANTFS.Print;
using AntResponse = DeviceManagement.Ant.AntResponse;

namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    public static class AntLog
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This flag is set by EnableLibraryLogs and shared by all threads. While it is false,
        /// StartLibraryLogs returns at once.
        /// </summary>
        private static bool s_isLoggingEnabled;
        private static string s_logsDir;

        /// <summary>
        /// ThreadStatic gives each thread its own copy of this flag, so StartLibraryLogs runs its
        /// setup once on each thread that calls it.
        /// </summary>
        [ThreadStatic]
        private static bool s_isLogInitializedOnThisThread;

        /// <summary>
        /// Enables native ANT library logging.
        /// </summary>
        /// <param name="logsDir">The directory to store the logs.</param>
        public static void EnableLibraryLogs(string logsDir)
        {
            s_isLoggingEnabled = true;
            s_logsDir = logsDir;
        }

        /// <summary>
        /// Starts ANT library logging.
        /// </summary>
        public static void StartLibraryLogs()
        {
            if (!s_isLoggingEnabled)
            {
                return;
            }

            if (s_isLogInitializedOnThisThread)
            {
                return;
            }

            // The flag is set before the attempt, so a thread whose setup fails with an
            // IOException will not try again.
            s_isLogInitializedOnThisThread = true;

            try
            {
                string finalDirectory = s_logsDir;
                Directory.CreateDirectory(finalDirectory);
                // A separator is appended so the native library gets a path that ends in one; a
                // logs directory named ant becomes ant followed by the platform separator.
                ANT_Common.enableDebugLogs(finalDirectory + Path.DirectorySeparatorChar);
            }
            catch (IOException failure)
            {
                // Only an IOException is caught here; any other exception from directory creation
                // or the native call reaches the caller.
                Logger.Warn("Could not enable ANT logs.", failure);
            }
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner exception.</param>
        /// <param name="deviceID">The device ID.</param>
        /// <returns>The message printed.</returns>
        public static string Exception(string message, ANT_Exception inner, uint? deviceID = null)
        {
            var msg = new StringBuilder();

            if (!String.IsNullOrWhiteSpace(message))
            {
                msg.Append(message);
            }

            if (inner != null)
            {
                msg.Append(" ").Append(inner.Message);
            }

            // A null deviceID prints as (No Device), and 42 gives " [Device 42]". If message is
            // blank and inner is null, the result starts with this tag's leading space.
            msg.AppendFormat(" [Device {0}]", deviceID.HasValue ? deviceID.ToString() : "(No Device)");
            var printStr = msg.ToString();
            Logger.Warn(printStr);

            return printStr;
        }

        /// <summary>
        /// Logs an exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="response">The response.</param>
        /// <param name="deviceID">The device ID.</param>
        /// <returns>The message printed.</returns>
        internal static string Response(string message, AntResponse response, uint? deviceID = null)
        {
            var msg = new StringBuilder();

            if (!String.IsNullOrWhiteSpace(message))
            {
                msg.AppendFormat("{0} ", message);
            }
            // Print.AsEnum turns the numeric response code into its name, so the text reads like
            // "Download failed. Response: <code name> [Device 7]".
            msg.AppendFormat("Response: {0} [Device {1}]", Print.AsEnum(response.Code), deviceID.HasValue ? deviceID.ToString() : "(No Device)");
            var printStr = msg.ToString();
            Logger.Info(printStr);

            return printStr;
        }

        /// <summary>
        /// Logs information about pipe responses from NVM Command Pipe protocol
        /// </summary>
        /// <remarks>The protocol gives more descriptive information based on the
        /// data contents for this response, so we are using a special log and winos
        /// to encapsulate this functionality</remarks>
        /// <param name="message">The message.</param>
        /// <param name="response">The response.</param>
        /// <param name="deviceID">The device ID.</param>
        /// <returns>The message printed.</returns>
        internal static string CommandPipeResponse(string message, AntResponse response, uint deviceID)
        {
            var msg = new StringBuilder();

            if (!String.IsNullOrWhiteSpace(message))
            {
                msg.AppendFormat("{0} ", message);
            }

            // This default is kept when TransferData is null, shorter than 7 bytes, or has a byte
            // at offset 6 outside 0 to 3.
            string statusField = "Unknown response code";

            if (response.TransferData != null && response.TransferData.Length >= 7)
            {
                switch (response.TransferData[6])
                {
                    case 0:
                        statusField = "No error.";
                        break;
                    case 1:
                        statusField = "Command failed.";
                        break;
                    case 2:
                        statusField = "Command rejected.";
                        break;
                    case 3:
                        statusField = "Command not supported";
                        break;
                }
            }

            msg.AppendFormat("Response: {0} ({1}) [Device {2}]", Print.AsEnum(response.Code), statusField, deviceID);
            // This method only returns the text and does not log it.
            return msg.ToString();
        }

        internal static void LogProcesses()
        {
            List<String> antProcesses;
            try
            {
                var knownAntLinkedApps = new List<String>()
                {
                    "ANT Agent",
                    "ExpressFit",
                    "VectorUpdater",
                    "ANTWare_II"
                };

                // Intersect compares names exactly and case-sensitively, and it drops duplicates,
                // so an app with several instances running is listed once.
                var runningProcessNames = Process.GetProcesses().Select(x => x.ProcessName);

                antProcesses = runningProcessNames.Intersect(knownAntLinkedApps).ToList();
            }
            catch (Exception e)
            {
                // If listing the processes fails, the failure is logged and the debug line below
                // is skipped.
                Logger.Warn("Failed to get list of running processes.", e);
                return;
            }

            Logger.Debug("Running Dorleren ANT processes: {0}", String.Join(", ", antProcesses));
        }
    }
}
