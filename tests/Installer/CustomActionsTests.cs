/*
 * Runs the DeleteUserFilesAction custom action through an installer session object and checks its
 * return code, which folders it removes and what it logs. One test sets INSTALLLOCATION and the
 * other leaves it unset.
 */
using System;
using System.IO;
using Stubs.WindowsInstaller;
using Xunit;

namespace Tests.Installer
{
    public class CustomActionsTests
    {
        /// <summary>
        /// The assembly name, then '!', then the method's full name, which is the form that
        /// InvokeCustomAction is given.
        /// </summary>
        private const string DeleteUserFilesAction = "Dorleren.Omt.Service.InstallerCustomActions!Dorleren.Omt.Service.InstallerCustomActions.CustomActions.DeleteUserFilesAction";
        /// <summary>
        /// The return code that both tests expect from the action.
        /// </summary>
        private const int Success = 0;

        [Fact]
        public void DeleteUserFilesActionRemovesTheFoldersUnderInstallLocation()
        {
            string installLocation = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
            string express = Path.Combine(installLocation, "Dorleren\\Express");
            Directory.CreateDirectory(Path.Combine(express, "bin"));
            string readOnlyFile = Path.Combine(express, "bin", "Express.exe");
            File.WriteAllText(readOnlyFile, "x");
            // The file is marked read-only, so the folder is only gone if the action also removes
            // read-only files.
            File.SetAttributes(readOnlyFile, FileAttributes.ReadOnly);
            var session = new InstallerSession();
            session.Properties["INSTALLLOCATION"] = installLocation;

            Assert.Equal(Success, session.InvokeCustomAction(DeleteUserFilesAction));

            Assert.False(Directory.Exists(express));
            Assert.Contains("Deleted directory " + express, session.Log);
            // The last log line marks the end of the action.
            Assert.Equal("DeleteUserFilesAction is done", session.Log[session.Log.Count - 1]);
            // The action removes only the folder under the install location, so the test deletes
            // the temporary install folder itself.
            Directory.Delete(installLocation, true);
        }

        [Fact]
        public void DeleteUserFilesActionWithoutInstallLocationLooksInTheApplicationFolder()
        {
            var session = new InstallerSession();

            Assert.Equal(Success, session.InvokeCustomAction(DeleteUserFilesAction));

            // A missing property reads as empty, so the folders resolve against the folder the proxy makes current.
            string express = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dorleren\\Express");
            // A folder that does not exist is logged, and the action still returns success.
            Assert.Contains("Not possible to delete directory " + express + ", it does not exist", session.Log);
        }
    }
}
