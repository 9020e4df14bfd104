/*
 * Installer custom actions that remove leftover Dorleren folders and the core_overrides.xml file.
 * The targets sit under ProgramData, the roaming and local application data folders, the Documents
 * folder, fixed LocalService profile paths and the install location. Each public action builds a
 * list of target paths and runs each one through the same sequence: check that the folder exists,
 * clear read-only flags and remove its contents with DeleteAllFiles, then delete the folder itself
 * recursively. DeleteOldFilesAction and DeleteUserFilesAction share this sequence through
 * DeleteDirectories, while DeleteOutdatedLogsAndEventsAction repeats the loop inline. An error on
 * one folder is logged and never changes an action's result; only DeleteCoreOverridesAction
 * returns Failure, when its file deletion throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;
using FileAttributes = System.IO.FileAttributes;

namespace Dorleren.Omt.Service.InstallerCustomActions
{
    /// <summary>
    /// Custom actions for the installer to allow for custom logic
    /// not obtainable via the Wix framework
    /// </summary>
    public class CustomActions
    {
        /// <summary>
        /// Deletes the "Dorleren\Logs" and "Dorleren\Events" folders in ProgramData folder
        /// </summary>
        /// <param name="session">The current install session</param>
        /// <returns>ActionResult.Success on success ActionResult.Failure on error</returns>
        [CustomAction]
        public static ActionResult DeleteOutdatedLogsAndEventsAction(Session session)
        {
            session.Log("Starting DeleteOutdatedLogsAndEventsAction");

            // Events is listed before Logs, so it is removed first; both paths resolve under
            // CommonApplicationData, e.g. C:\ProgramData\Dorleren\Logs.
            List<DirectoryInfo> logDirs = new List<DirectoryInfo>();
            var commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            logDirs.Add(new DirectoryInfo(Path.Combine(commonAppData, "Dorleren\\Events")));
            logDirs.Add(new DirectoryInfo(Path.Combine(commonAppData, "Dorleren\\Logs")));

            foreach (var dir in logDirs)
            {
                // The try wraps one folder at a time, so an exception while deleting Events is
                // logged and Logs is still attempted; the action returns Success either way.
                try
                {
                    if (dir.Exists)
                    {
                        session.Log(string.Format("Deleting directory {0}", dir.FullName));
                        // Contents are cleared first, with read-only flags removed on the way,
                        // because a recursive Delete(true) fails on a read-only file.
                        DeleteAllFiles(dir, session);
                        dir.Delete(true);
                        session.Log(string.Format("Deleted directory {0}", dir.FullName));
                    }
                    else
                    {
                        session.Log(string.Format("Cannot delete directory {0}: Directory does not exist", dir.FullName));
                    }
                }
                catch (Exception e)
                {
                    session.Log("There was an error deleting the configuration files");
                    session.Log("Exception type: {0}", e.GetType().ToString());
                    session.Log("Exception message: {0}", e.Message);
                }
            }
            session.Log("DeleteOutdatedLogsAndEventsAction is done");
            return ActionResult.Success;
        }
        /// <summary>
        /// Deletes the core_overrides.xml file from the ProgramData folder
        /// </summary>
        /// <param name="session">The current install session</param>
        /// <returns>ActionResult.Success on success ActionResult.Failure on error</returns>
        [CustomAction]
        public static ActionResult DeleteCoreOverridesAction(Session session)
        {
            session.Log("Starting DeleteCoreOverridesAction");

            string programDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string coreOverrides = Path.Combine(programDataFolder, "Dorleren\\core_overrides.xml");

            try
            {
                // A missing file is not an error: the deletion is skipped and the action still
                // returns Success.
                if (File.Exists(coreOverrides))
                {
                    session.Log("Deleting override file");
                    File.Delete(coreOverrides);
                    session.Log("Deleted override file");
                }
            }
            catch (Exception e)
            {
                // Any exception from File.Exists or File.Delete, such as access being denied or
                // the file being locked, is logged and becomes ActionResult.Failure, the only
                // failure result returned in this class.
                session.Log("There was an error deleting the configuration files");
                session.Log("Exception type: {0}", e.GetType().ToString());
                session.Log("Exception message: {0}", e.Message);
                session.Log("DeleteCoreOverridesAction is done");
                return ActionResult.Failure;
            }

            session.Log("DeleteCoreOverridesAction is done");
            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes all old Core/Express application folders.
        /// </summary>
        /// <param name="session">The current install session.</param>
        /// <returns>ActionResult.Success</returns>
        [CustomAction]
        public static ActionResult DeleteOldFilesAction(Session session)
        {
            session.Log("Starting DeleteOldFilesAction");

            // Both targets go through DeleteDirectories, which logs and skips folders that are
            // missing or fail to delete, so this action returns Success.
            var cuDeleteDirs = new List<DirectoryInfo>
            {
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\Core Update Service")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\Express Self Updater"))
            };

            DeleteDirectories(cuDeleteDirs, session);

            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes all the Core/Express related application folders including their user folders.
        /// </summary>
        /// <param name="session">The current install session.</param>
        /// <returns>ActionResult.Success</returns>
        [CustomAction]
        public static ActionResult DeleteUserFilesAction(Session session)
        {
            session.Log("Starting DeleteUserFilesAction");

            // Targets span several roots: the running account's roaming AppData and Documents
            // folders, machine-wide ProgramData, and two fixed LocalService profile paths in the
            // older Documents and Settings layout and the newer ServiceProfiles layout.
            var foldersToDelete = new List<DirectoryInfo>
            {
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dorleren\\Express")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\CoreService")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\Events")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\Logs")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\Passkeys")),
                new DirectoryInfo("C:\\Documents and Settings\\LocalService\\Application Data\\Dorleren\\Core Update Service"),
                new DirectoryInfo("C:\\Windows\\ServiceProfiles\\LocalService\\AppData\\Roaming\\Dorleren\\Core Update Service"),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Dorleren\\Backups")),
                new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Dorleren\\Manuals")),
            };

            try
            {
                // This enumeration can throw if LocalApplicationData\Dorleren is absent. Only
                // DirectoryNotFoundException is caught here, so any other exception ends the
                // action.
                var dorlerenAppdataFolder = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren"));
                // Any subfolder whose name begins with Express in any letter case is added, e.g.
                // Express or expressCache, while a folder named MyExpress is not.
                foldersToDelete.AddRange(dorlerenAppdataFolder.GetDirectories().Where(x => x.Name.StartsWith("Express", StringComparison.CurrentCultureIgnoreCase)));
            }
            catch (DirectoryNotFoundException)
            {
                session.Log(string.Format("Could not find Dorleren folder in %appdata%"));
            }

            // These six paths are built from the INSTALLLOCATION session property as it stands
            // when the action runs; both the Express Self Updater and Express SelfUpdater
            // spellings are listed, and whichever is absent is just logged.
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Device Interaction Service")));
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Express")));
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Express Elevated Installer")));
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Express Self Updater")));
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Express SelfUpdater")));
            foldersToDelete.Add(new DirectoryInfo(Path.Combine(session["INSTALLLOCATION"], "Dorleren\\Express Tray")));

            // Per-folder failures are caught and logged inside DeleteDirectories and do not stop
            // the remaining entries.
            DeleteDirectories(foldersToDelete, session);

            // This deletion sits outside any try block, so an exception from File.Delete here
            // propagates out of the action instead of being logged like the directory failures.
            string coreOverrides = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\core_overrides.xml");
            if (File.Exists(coreOverrides))
            {
                File.Delete(coreOverrides);
            }

            session.Log("DeleteUserFilesAction is done");
            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes the classified collection of directories. (Including their sub directories and files)
        /// </summary>
        /// <param name="directories">All directories that are to be deleted.</param>
        /// <param name="session">The current <see cref="Session"/>.</param>
        private static void DeleteDirectories(List<DirectoryInfo> directories, Session session)
        {
            // Entries are handled in list order, each inside its own try, so no exception leaves
            // this method and one failing folder does not block the rest.
            foreach (var directory in directories)
            {
                try
                {
                    if (directory.Exists)
                    {
                        session.Log(string.Format("Deleting directory {0}", directory.FullName));
                        DeleteAllFiles(directory, session);
                        directory.Delete(true);
                        session.Log(string.Format("Deleted directory {0}", directory.FullName));
                    }
                    else
                    {
                        session.Log(string.Format("Not possible to delete directory {0}, it does not exist", directory.FullName));
                    }
                }
                catch (Exception e)
                {
                    session.Log("There was an error deleting the configuration files");
                    session.Log("Exception type: {0}", e.GetType().ToString());
                    session.Log("Exception message: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Deletes all files inside the input directory
        /// </summary>
        /// <param name="dir">input directory</param>
        /// <param name="session">Current System Session</param>
        private static void DeleteAllFiles(DirectoryInfo dir, Session session)
        {
            // Top-level files are cleared of ReadOnly and deleted one by one. Each subfolder then
            // has ReadOnly removed from every file at any depth before Delete(true) removes it.
            // Exceptions from the top-level loop or from a subfolder Delete propagate to the
            // caller, whose catch logs them.
            session.Log("Deleting files from {0}", dir.FullName);
            foreach (var file in dir.GetFiles())
            {
                // Only the ReadOnly bit is cleared and other attributes are kept, e.g.
                // ReadOnly|Archive becomes Archive.
                file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
                file.Delete();
            }
            foreach (var directory in dir.GetDirectories())
            {
                try
                {
                    // Only the attribute clearing is guarded: if enumerating or updating a nested
                    // file throws, the error is logged and the Delete below still runs and may
                    // throw to the caller.
                    foreach (var file in directory.GetFiles("*", SearchOption.AllDirectories))
                    {
                        file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;
                    }
                }
                catch (Exception)
                {
                    session.Log("Error deleting directory {0}", directory.FullName);
                }

                directory.Delete(true);
            }
        }
    }
}
