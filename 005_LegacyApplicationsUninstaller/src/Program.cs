/*
 * Removes older Windows Installer products. For each configured entry, it kills running processes
 * with the entry's name, then silently uninstalls every product registered under the entry's
 * upgrade code, and it logs progress to a file in the temp folder. Main first starts the log and
 * registers a resolver that loads dependency DLLs embedded as resources. It then fills the shared
 * static list and runs the removal. A failure on one entry is logged and the loop moves on to the
 * next entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Deployment.WindowsInstaller;

namespace LegacyApplicationsUninstaller
{
    internal class Program
    {
        /// <summary>
        /// Returns 0 while a related product exists at the given index and writes that product code
        /// into the builder.
        /// </summary>
        [DllImport("msi.dll", EntryPoint = "MsiEnumRelatedProducts", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint MsiEnumRelatedProducts(
            string strUpgradeCode,
            int reserved,
            int iIndex,
            System.Text.StringBuilder sbProductCode);

        private static void Main(string[] args)
        {
            // WriteAllText creates or overwrites the file, so this must be the first write; every
            // later write appends.
            File.WriteAllText(m_logFile, "Entered Legacy Application Removal\n");

            // Registered before RemoveRelatedDorlerenApps is called, so the installer library that
            // method needs can be loaded from an embedded resource.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, a) =>
            {
                Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
                string strDllName = new AssemblyName(a.Name).Name;
                string strProductNamespace = thisExe.GetExportedTypes()[0].Namespace;

                // A request for "Microsoft.Deployment.WindowsInstaller" maps to
                // "<namespace>.Resources.Microsoft.Deployment.WindowsInstaller.dll", with the
                // namespace taken from the first exported type.
                string strResourceName = string.Format("{0}.Resources.{1}.dll", strProductNamespace, strDllName);

                using (Stream stream = thisExe.GetManifestResourceStream(strResourceName))
                {
                    Byte[] assemblyData = new Byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return System.Reflection.Assembly.Load(assemblyData);
                }
            };

            // Each entry pairs a process name, matched without an extension, with the upgrade code
            // used to find installed products.
            RelatedApplication antApplication = new RelatedApplication()
            {
                ProcessName = "ANT Agent",
                UpgradeCode = "{85B9DEBB-C790-47AA-B629-C42B67162E84}"
            };
            m_relatedApplications.Add(antApplication);

            RelatedApplication embeddedInstaller = new RelatedApplication()
            {
                ProcessName = "Dorleren Embedded Installer",
                UpgradeCode = "{A52A4799-F381-4138-920E-97A50DEAE4D2}"
            };
            m_relatedApplications.Add(embeddedInstaller);

            try
            {
                RemoveRelatedDorlerenApps();
            }
            catch (Exception ex)
            {
                File.AppendAllText(m_logFile, ex.Message);
                File.AppendAllText(m_logFile, ex.StackTrace);
            }

        }

        private static void RemoveRelatedDorlerenApps()
        {
            File.AppendAllText(m_logFile, "Attempting to remove related Dorleren applications");

            foreach (var relatedApp in m_relatedApplications)
            {
                try
                {
                    File.AppendAllText(m_logFile, "\nSearching for process: " + relatedApp.ProcessName);
                    var processes = Process.GetProcessesByName(relatedApp.ProcessName).ToList();

                    foreach (Process p in processes)
                    {
                        File.AppendAllText(m_logFile, "\nClosing application: " + p.ProcessName);
                        // Kill ends the process without letting it close normally.
                        p.Kill();
                    }

                    // Applies to the installer calls that follow in this process.
                    Installer.SetInternalUI(InstallUIOptions.Silent);

                    // A capacity of 39 holds a braced product code GUID of 38 characters plus the
                    // terminating null.
                    var sb = new System.Text.StringBuilder(39);
                    // The index stays 0: each removal moves the next related product into the
                    // first place, so every one is removed. The loop stops on the first nonzero
                    // result, which covers both "no more items" and any error.
                    while (0 == MsiEnumRelatedProducts(relatedApp.UpgradeCode, 0, 0, sb))
                    {
                        File.AppendAllText(m_logFile, "\nRemoving product " + sb.ToString());
                        // Remove the product
                        Installer.ConfigureProduct(sb.ToString(), 0, InstallState.Default, "REMOVE=ALL");

                    }
                }
                catch (Exception ex)
                {
                    // An exception skips this entry's remaining products, but later entries still
                    // run.
                    File.AppendAllText(m_logFile, "\nUnable to remove related application: " + relatedApp.ProcessName);
                    File.AppendAllText(m_logFile, ex.Message);
                    File.AppendAllText(m_logFile, ex.StackTrace);
                }
            }
            File.AppendAllText(m_logFile, "\nCompleted related Dorleren applications removal process");
        }

        private static List<RelatedApplication> m_relatedApplications = new List<RelatedApplication>();
        /// <summary>
        /// The local time to the second keeps names distinct across runs, except for runs within
        /// the same second, which share a file.
        /// </summary>
        private static string m_logFile = Path.Combine(Path.GetTempPath(), string.Format("Dorleren_Express_{0}_5_LegacyApplication_Removal.log", DateTime.Now.ToString("yyyyMMddHHmmss")));

        private class RelatedApplication
        {
            public string ProcessName { get; set; }

            public string UpgradeCode { get; set; }
        }
    }
}
