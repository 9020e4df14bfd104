using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Installer
{
    public class LegacyApplicationsUninstallerTests
    {
        [Fact]
        public void RunWithNoRelatedApplicationRunningLogsEachSearchToTheTempFolder()
        {
            // The program writes its log to the temp folder, which Mono takes from TMPDIR.
            string tempFolder = Path.Combine(Path.GetTempPath(), "uninstaller-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempFolder);
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LegacyApplicationsUninstaller.exe") + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["TMPDIR"] = tempFolder;

            using (var process = Process.Start(start))
            {
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }

            string[] logs = Directory.GetFiles(tempFolder, "Dorleren_Express_*_5_LegacyApplication_Removal.log");
            string log = File.ReadAllText(Assert.Single(logs));
            Assert.StartsWith("Entered Legacy Application Removal\n", log);
            Assert.Contains("\nSearching for process: ANT Agent", log);
            Assert.Contains("\nSearching for process: Dorleren Embedded Installer", log);
            Assert.DoesNotContain("Closing application", log);
            // With no Windows Installer here, each application's removal fails and is logged, and the run goes on.
            Assert.Contains("\nUnable to remove related application: ANT Agent", log);
            Assert.EndsWith("\nCompleted related Dorleren applications removal process", log);
            Directory.Delete(tempFolder, true);
        }
    }
}
