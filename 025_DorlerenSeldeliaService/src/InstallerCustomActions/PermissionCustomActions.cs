/*
 * Grants authenticated users a set of rights on the Dorleren Device Interaction Service by editing
 * its security descriptor through sc.exe. The current SDDL is read with sc sdshow, one allow entry
 * for AU is added when it is not already present, and the result is written back with sc sdset. A
 * final sdshow records the resulting descriptor in the installer log.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;

namespace Dorleren.Omt.Service.InstallerCustomActions
{
    /// <summary>
    /// Custom actions for the installer to allow for custom logic
    /// not obtainable via the Wix framework
    /// </summary>
    public class PermissionCustomActions
    {
        /// <summary>
        /// The name of the device interaction service
        /// </summary>
        private const string DeviceInteractionServiceName = "Dorleren Device Interaction Service";

        /// <summary>
        /// Changes the access control list of the windows service.
        /// </summary>
        /// <param name="session">The current install session.</param>
        /// <returns>ActionResult.Success on success ActionResult.Failure on error.</returns>
        [CustomAction]
        public static ActionResult ChangeDorlerenDeviceInteractionPermissionsAction(Session session)
        {
            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Start");

            string serviceName = DeviceInteractionServiceName;
            // sc.exe is run by full path from the system directory, e.g.
            // C:\Windows\System32\sc.exe, rather than found through PATH.
            string scPath = Path.Combine(Environment.SystemDirectory, "sc.exe");
            // The service name is quoted because it contains spaces.
            string showArguments = string.Format("sdshow \"{0}\"", serviceName);

            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Running sc sdshow");
            var sdshowProcess = new Process {StartInfo = {FileName = scPath, Arguments = showArguments, CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden}};
            sdshowProcess.Start();
            // Output is read to the end before WaitForExit so the child cannot block on a full
            // output pipe; Trim drops surrounding whitespace and line breaks.
            string sdshowOutput = sdshowProcess.StandardOutput.ReadToEnd().Trim();
            sdshowProcess.WaitForExit();
            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Service default permissions: {0}", sdshowOutput);

            // Add the permission to start and stop desired (AU is authenticated user)
            // ALLOWED PERMISSIONS Strings are defined here in the ACEType, Rights SDDL
            // http://technet.microsoft.com/en-GB/library/cc781716.aspx
            if (!sdshowOutput.Contains("(A;;CCLCSWLOCRRCRPWP;;;AU)"))
            {
                string setArguments;
                {
                    // Set the new permissions.
                    string newSddl;
                    // In SDDL the DACL section (D:) comes before any SACL section (S:), so the
                    // entry is inserted just before S:( to land at the end of the DACL; without a
                    // SACL it is appended. E.g. D:(A;;CCLCSWRPWPDTLOCRRC;;;SY)S:(AU;FA;GA;;;WD)
                    // gains the AU entry between the SY entry and S:(.
                    if (sdshowOutput.Contains("S:("))
                    {
                        newSddl = sdshowOutput.Replace("S:(", String.Format("{0}S:(", "(A;;CCLCSWLOCRRCRPWP;;;AU)"));
                    }
                    else
                    {
                        newSddl = String.Format("{0}{1}", sdshowOutput, "(A;;CCLCSWLOCRRCRPWP;;;AU)");
                    }

                    setArguments = string.Format("sdset \"{0}\" {1}", serviceName, newSddl);
                    session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - New SDDL: {0}", newSddl);
                }

                session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Running sc sdset");
                var sdsetProcess = new Process { StartInfo = { FileName = scPath, Arguments = setArguments, CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden } };
                sdsetProcess.Start();
                string sdsetOutput = sdsetProcess.StandardOutput.ReadToEnd().Trim();
                sdsetProcess.WaitForExit();

                session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Result sc sdset");
                // The sdset output is only logged; neither it nor the exit code affects the
                // result, and the action returns Success whenever it completes.
                session.Log(sdsetOutput);
            }

            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Running sc sdshow again");
            // A fresh Process runs the second sdshow so the log shows the descriptor after any
            // change.
            sdshowProcess = new Process { StartInfo = { FileName = scPath, Arguments = showArguments, CreateNoWindow = true, RedirectStandardOutput = true, UseShellExecute = false, WindowStyle = ProcessWindowStyle.Hidden } };
            sdshowProcess.Start();
            sdshowOutput = sdshowProcess.StandardOutput.ReadToEnd().Trim();
            sdshowProcess.WaitForExit();
            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - Service new permissions: {0}", sdshowOutput);

            session.Log("ChangeDorlerenDeviceInteractionPermissionsAction - End");

            return ActionResult.Success;
        }
    }
}
