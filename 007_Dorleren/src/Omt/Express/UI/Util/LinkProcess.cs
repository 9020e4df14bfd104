/*
 * Launches links, files or programs through Process.Start. Start lets exceptions escape. TryStart
 * and TryStartAndWait catch them, log a warning and return false. TryStartAndWait also waits for
 * the new process to become input-idle. The dash cam launcher uses a fixed Program Files path and
 * starts it only if the file exists.
 */
using NLog;
using System;
using System.Diagnostics;

namespace Dorleren.Omt.Express.UI.Util
{
    public class LinkProcess : ILinkProcess
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Start(string linkAddress, string args = null)
        {
            // A null argument string is replaced with an empty one before launching.
            args = args ?? String.Empty;
            Process.Start(linkAddress, args);
        }

        /// <summary>
        /// The dash cam player's executable in its Program Files folder.
        /// </summary>
        private static readonly string DashCamPlayerPath = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Dorleren", "Dash Cam Player", "DashCamPlayer.exe");

        /// <summary>
        /// The existence check short-circuits, so a missing install returns false without
        /// attempting a start or logging.
        /// </summary>
        public bool TryLaunchDorlerenDashCam() => System.IO.File.Exists(DashCamPlayerPath) && TryStart(DashCamPlayerPath);

        public bool TryStart(string linkAddress, string args = null)
        {
            // Empty or null addresses return false without attempting a launch.
            if (String.IsNullOrEmpty(linkAddress)) return false;

            try
            {
                Start(linkAddress, args);
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Error opening {linkAddress}.");
                return false;
            }

            return true;
        }

        public bool TryStartAndWait(string linkAddress, string args = null, TimeSpan? timeout = null)
        {
            // Duration turns a negative timeout positive, so -3 s waits 3 s; no timeout means 5 s.
            timeout = (timeout ?? TimeSpan.FromSeconds(5)).Duration();

            try
            {
                args = args ?? String.Empty;
                var process = Process.Start(linkAddress, args);

                // Process.Start can return null when no new process was started, which is reported
                // as failure.
                if (process == null) return false;

                // A timeout becomes an exception so it is logged and reported as false like any
                // launch error; 5 s gives a 5000 ms wait.
                if (!process.WaitForInputIdle((int)timeout.Value.TotalMilliseconds))
                    throw new TimeoutException($"The process {linkAddress} has not reached an idle state after {timeout.Value.TotalSeconds} seconds.");
            }
            catch (Exception e)
            {
                Logger.Warn(e, $"Error opening {linkAddress}.");
                return false;
            }

            return true;
        }
    }
}
