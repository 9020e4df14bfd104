/*
 * Runs the uninstaller executable under Mono as a child process and returns the log it writes into
 * a temp folder chosen by the test. In one test no Windows Installer library is present, so each
 * removal fails and is logged. In the other test a small C library that lists three related
 * products is compiled into libmsi.so in that same folder, and each product is expected to be
 * removed. Each test gets a fresh folder, so exactly one log file is found there.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests.Installer
{
    public class LegacyApplicationsUninstallerTests
    {
        /// <summary>
        /// Windows Installer's msi.dll in C, built here as libmsi.so (where Mono looks for msi.dll): three products
        /// related to the ANT Agent's upgrade code; a removal takes the product out of the list.
        /// </summary>
        private const string Msi = @"#include <string.h>
#include <stdint.h>
static char products[3][39] = { ""{11111111-1111-1111-1111-111111111111}"", ""{22222222-2222-2222-2222-222222222222}"", ""{33333333-3333-3333-3333-333333333333}"" };
static unsigned count = 3;
unsigned MsiEnumRelatedProducts(const char *code, unsigned reserved, unsigned index, char *product)
{
    if (strcmp(code, ""{85B9DEBB-C790-47AA-B629-C42B67162E84}"") != 0 || index >= count) return 259;
    strcpy(product, products[index]);
    return 0;
}
unsigned MsiSetInternalUI(unsigned level, void *window) { return 5; }
unsigned MsiConfigureProductEx(const uint16_t *product, int level, int state, const uint16_t *commandLine)
{
    char code[39];
    unsigned i;
    for (i = 0; i < 38 && product[i]; i++) code[i] = (char)product[i];
    code[i] = 0;
    for (i = 0; i < count; i++)
        if (strcmp(products[i], code) == 0) { memmove(products[i], products[i + 1], (count - i - 1) * 39); count--; return 0; }
    return 1605;
}";

        /// <summary>Runs the program with its temp folder (where it logs, which Mono takes from TMPDIR) and returns its log.</summary>
        private static string Run(string tempFolder)
        {
            // The path is quoted so that a base directory with spaces stays a single argument.
            // UseShellExecute must be false for the environment variables below to apply.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LegacyApplicationsUninstaller.exe") + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["TMPDIR"] = tempFolder;
            // The library path points at the same folder as TMPDIR, so a test can put its
            // libmsi.so where the log is written.
            start.EnvironmentVariables["LD_LIBRARY_PATH"] = tempFolder;

            using (var process = Process.Start(start))
            {
                // Waits at most 60000 ms, so a run that hangs fails the test instead of blocking
                // it.
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(0, process.ExitCode);
            }

            // The wildcard accepts any middle part of the name, and Assert.Single fails if no log
            // or more than one log was written.
            string[] logs = Directory.GetFiles(tempFolder, "Dorleren_Express_*_5_LegacyApplication_Removal.log");
            return File.ReadAllText(Assert.Single(logs));
        }

        [Fact]
        public void RunWithNoRelatedApplicationRunningLogsEachSearchToTheTempFolder()
        {
            string tempFolder = Path.Combine(Path.GetTempPath(), "uninstaller-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempFolder);

            string log = Run(tempFolder);

            // Log lines are separated by \n, so each later line is matched together with its
            // leading newline.
            Assert.StartsWith("Entered Legacy Application Removal\n", log);
            Assert.Contains("\nSearching for process: ANT Agent", log);
            Assert.Contains("\nSearching for process: Dorleren Embedded Installer", log);
            Assert.DoesNotContain("Closing application", log);
            // With no Windows Installer here, each application's removal fails and is logged, and the run goes on.
            Assert.Contains("\nUnable to remove related application: ANT Agent", log);
            Assert.EndsWith("\nCompleted related Dorleren applications removal process", log);
            Directory.Delete(tempFolder, true);
        }

        [Fact]
        public void EveryProductRelatedToAnUpgradeCodeIsRemoved()
        {
            // A fresh folder, so the compiled library and the log of this run are the only files
            // in it.
            string tempFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "uninstaller-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(tempFolder, "msi.c"), Msi);
            // Builds msi.c into libmsi.so inside the temp folder, which Run then puts on
            // LD_LIBRARY_PATH.
            using (var gcc = Process.Start(new ProcessStartInfo("gcc", "-shared -fPIC -o libmsi.so msi.c") { UseShellExecute = false, WorkingDirectory = tempFolder }))
            {
                gcc.WaitForExit();
                Assert.Equal(0, gcc.ExitCode);
            }

            string log = Run(tempFolder);

            // All three products must be removed. Each removal shifts the later entries down and
            // lowers the count, so a program that removed while stepping the index would skip the
            // second product.
            Assert.Contains("\nRemoving product {11111111-1111-1111-1111-111111111111}", log);
            Assert.Contains("\nRemoving product {22222222-2222-2222-2222-222222222222}", log);
            Assert.Contains("\nRemoving product {33333333-3333-3333-3333-333333333333}", log);
            // Unlike the run without the library, no removal may fail here.
            Assert.DoesNotContain("Unable to remove", log);
            Directory.Delete(tempFolder, true);
        }
    }
}
