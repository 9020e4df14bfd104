/*
 * Startup allows one Express instance per Windows user and refuses to start while the fleet app or
 * another app sharing the common mutex is running, all through named mutexes whose names end in
 * the user name. The first instance keeps its mutexes and hosts an IPC remoting object, so a later
 * launch only forwards its command-line arguments to it and exits. Main then applies any culture
 * override, runs the WPF App, and releases the mutexes and channel in Cleanup. The remaining
 * helpers install ANT drivers, set the uninstall icon in the registry and delete app data on
 * uninstall, logging each step with a Velopack prefix.
 */
using System;
using System.Globalization;
using System.Windows;
using Utilities;

using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using NLog;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;
using Dorleren.Omt.Service.Shared;
using System.Threading;
using System.Security.Principal;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express
{
    /// <summary>
    /// Entry point into the application.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Set only by the first instance; Cleanup unregisters it so the port name is freed for a
        /// later launch.
        /// </summary>
        private static IpcServerChannel IpcServerChannel;
        /// <summary>
        /// Held for the whole life of the first instance, so that any later launch sees createdNew
        /// false; released in Cleanup.
        /// </summary>
        private static Mutex Mutex, SharedMutex;

        private const string ExpressMutex = "264dd42e-9c70-4712-b90e-e61c5e801735";
        private const string FleetMutex = "F196206B-6369-43FB-8274-76DA86B0F90C";
        private const string SharedAppMutex = "242d3291-4bb9-4d39-aab6-f122319465fa";
        /// <summary>
        /// Adding the user name gives each Windows user a separate instance, and the same string is
        /// the IPC port name a second instance uses to reach the first.
        /// </summary>
        private static string ExpressMutexId = ExpressMutex + "-" + Environment.UserName;
        /// <summary>
        /// These names are compared exactly against the ProductName values under the installer
        /// products key.
        /// </summary>
        private const string Ant64ProdcutName = "ANT Drivers Installer x64";
        private const string Ant86ProdcutName = "ANT Drivers Installer x86";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Read only when uninstalling, to decide whether app data may be deleted.
        /// </summary>
        private static readonly string OverridesPath = Path.Combine(PathUtils.GetAppDataPath(), "overrides.json");

        /// <summary>
        /// Main application entry point.
        /// </summary>
        /// <param name="args">application arguments.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // The fleet mutex is only a probe: if it already exists, createdNew is false and
            // startup stops; if this process created it, the finally block releases it at once.
            Mutex fleetMutex = null;
            try
            {
                bool fleetMutexResult;
                fleetMutex = new Mutex(true, FleetMutex + "-" + Environment.UserName, out fleetMutexResult);

                // Any exception from the mutex is swallowed and startup continues as if the fleet
                // app were not running.
                if (!fleetMutexResult)
                {
                    System.Windows.MessageBox.Show(Properties.Resources.FleetRunningMessage, Properties.Resources.FleetRunningTitle);
                    return;
                }
            }
            catch { }
            finally
            {
                fleetMutex?.Close();
            }

            // OR-ing adds these protocol versions to whatever the process already allows instead
            // of replacing the set.
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // A second instance has already forwarded its arguments at this point and simply
            // returns without a window.
            if (TryInitializeAsFirstInstance(args))
            {
                try
                {
                    // Both the defaults for new threads and the current thread's cultures are set
                    // before App exists; any error leaves the system culture in place.
                    if (ExpressOverrides.Instance?.Culture != null)
                    {
                        CultureInfo.DefaultThreadCurrentCulture = ExpressOverrides.Instance.Culture;
                        CultureInfo.DefaultThreadCurrentUICulture = ExpressOverrides.Instance.Culture;
                        CultureInfo.CurrentCulture = ExpressOverrides.Instance.Culture;
                        CultureInfo.CurrentUICulture = ExpressOverrides.Instance.Culture;
                    }
                }
                catch { }

                var app = new App();
                app.InitializeComponent();
                app.Run();
                // Runs only after App.Run returns, when the application has shut down.
                Cleanup();
            }
        }

        /// <summary>
        /// Kill any express processes that are running.  This will not kill a single instance running as a different user.
        /// </summary>
        [Conditional("VELOPACK")]
        private static void KillOldExpress()
        {
            // Because of the Conditional attribute, calls to this method are removed unless
            // VELOPACK is defined. A false result means another process of this user already holds
            // the Express mutex.
            bool result;
            var expressMutex = new Mutex(true, ExpressMutex + "-" + Environment.UserName, out result);
            try
            {
                if (!result)
                {
                    Logger.Info("Velopack: KillOldExpress - Express is Running, killing process");
                    var thisProc = Process.GetCurrentProcess();

                    // Only the first other process with the same name whose path contains the
                    // Express install path is killed. The one-second sleep afterwards runs whether
                    // or not anything was killed.
                    foreach (var proc in Process.GetProcessesByName(thisProc.ProcessName))
                    {
                        // Found an old 'express.exe' process and it was NOT me ;-)
                        // Can not be 100% sure its running under /Dorleren/Express subdirectory either
                        if (proc.Id != thisProc.Id && proc.MainModule.FileName.Contains("Dorleren\\Express\\express.exe"))
                        {
                            Logger.Info($"Velopack: KillOldExpress - Killing process id: {proc.Id}");
                            proc.Kill();
                            break;
                        }
                    }
                }

                // wait for app to realy stopped
                System.Threading.Thread.Sleep(1000);
            }
            catch (Exception ex)
            {
                // Any failure, such as reading MainModule of a process this one cannot inspect, is
                // logged and shown to the user.
                Logger.Warn(ex, "Velopack: KillOldExpress - Failed to kill old Express process");
                System.Windows.MessageBox.Show(Properties.Resources.FailedToEndExpressBody, Properties.Resources.FailedToEndExpressTitle, MessageBoxButton.OK);
            }
            finally
            {
                // This mutex only detects a running Express, so it is closed straight away rather
                // than held.
                expressMutex.Close();
            }
        }

        /// <summary>
        /// Installs the ant drivers.
        /// </summary>
        private static void InstallDrivers()
        {
            // Both paths are relative to the current working directory, not to the executable's
            // folder.
            var x64DriverInstallerPath = Path.Combine(Environment.CurrentDirectory, @"DorlerenDrivers\AntDriversInstallerX64.msi");
            var x86DriverInstallerPath = Path.Combine(Environment.CurrentDirectory, @"DorlerenDrivers\AntDriversInstallerX86.msi");

            // The installer is chosen by operating system bitness, not by process bitness.
            if (!Environment.Is64BitOperatingSystem)
            {
                TryInstallDriver(x86DriverInstallerPath);
            }
            else
            {
                TryInstallDriver(x64DriverInstallerPath);
            }
        }

        /// <summary>
        /// Tries to install Ant driver from processFilePath.
        /// </summary>
        /// <returns>The install driver.</returns>
        /// <param name="processFilePath">Process file path.</param>
        private static bool TryInstallDriver(string processFilePath)
        {
            Logger.Info("Velopack: TryInstallDriver - Started");
            // Process.Start can return null when no new process is started, which counts as
            // failure here.
            using (var process = Process.Start(processFilePath))
            {
                if (process == null)
                {
                    return false;
                }

                // Blocks until the installer exits; only exit code 0 counts as success.
                process.WaitForExit();
                bool result = process.ExitCode == 0;

                Logger.Info($"Velopack: TryInstallDriver - Finished with exitCode: {process.ExitCode}");
                return result;
            }
        }

        /// <summary>
        /// Adds the icon to registry.
        /// </summary>
        private static void AddIconToRegistry()
        {
            try
            {
                Logger.Info("Velopack: AddIconToRegistry - Setting key value for icon in registry");
                RegistryKey localKey;
                // Uses the 64-bit view of HKCU, and CreateSubKey opens the uninstall entry for
                // writing, creating it if absent.
                using (localKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                {
                    RegistryKey addRemoveKey;
                    using (addRemoveKey = localKey.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\DorlerenExpress", true))
                    {
                        if (addRemoveKey == null)
                        {
                            Logger.Warn("Velopack: AddIconToRegistry - Key not found");
                            return;
                        }
                        else
                        {
                            var iconPath = Path.Combine(Environment.CurrentDirectory, "express.ico");
                            // The icon path also uses the current directory, so it is correct only
                            // when that is the install folder.
                            addRemoveKey.SetValue("DisplayIcon", iconPath, RegistryValueKind.String);
                            Logger.Info("Velopack: AddIconToRegistry - Key value for icon is set successfully");
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Logger.Warn($"Velopack: AddIconToRegistry - Failed to set Registry DisplayIcon: {e}");
            }
        }

        /// <summary>
        /// Mirrors the JSON in overrides.json; properties missing from the file stay null.
        /// </summary>
        private class Overrides
        {
            public CultureInfo Culture { get; init; }
            public bool? SkipAppUninstallFileDelete { get; init; }
        }

        /// <summary>
        /// Ons the app uninstall for Velopack.
        /// </summary>
        private static void OnAppUninstall()
        {
            try
            {
                // Only an explicit true for SkipAppUninstallFileDelete skips deletion; null, false
                // or a missing property all delete.
                var overridesJson = File.Exists(OverridesPath) ? File.ReadAllText(OverridesPath) : null;
                var overrides = overridesJson != null ? JsonConvert.DeserializeObject<Overrides>(overridesJson) : null;

                if (overrides?.SkipAppUninstallFileDelete == true)
                {
                    Logger.Info("Velopack: OnAppUninstall - Express uninstall file deletion is disabled by override file.");
                    return;
                }

                // An unreadable overrides file throws before this point, so in that case the data
                // is not deleted; a missing file still deletes the data.
                DeleteDorlerenData();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so the uninstall itself is not interrupted.
                Logger.Warn($"Velopack: OnAppUninstall - Failed to Delete Dorleren Data or remove shortcut during Velopack Uninstall: {ex}");
            }
        }

        /// <summary>
        /// When app first run.
        /// </summary>
        private static void OnAppFirstRun()
        {
            try
            {
                // If InstallDrivers throws, AddIconToRegistry is skipped, because both calls share
                // this single try block.
                InstallDrivers();
                AddIconToRegistry();
            }

            catch (Exception ex)
            {
                Logger.Warn($"Velopack: OnAppFirstRun - Failed during Velopack OnAppFirstRun: {ex}");
            }
        }

        /// <summary>
        /// If Ant drivers are not installed, installs them.
        /// </summary>
        private static void TryInstallAntDrivers()
        {
            try
            {
                bool hasDriverInstalled = false;
                // Each subkey here is one Windows Installer product registration holding a
                // ProductName value.
                string subKey = @"Installer\Products";

                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(subKey))
                {
                    if (key != null)
                    {
                        string[] subKeyNames = key.GetSubKeyNames();
                        foreach (string subKeyName in subKeyNames)
                        {
                            using (RegistryKey productKey = key.OpenSubKey(subKeyName))
                            {
                                var productName = productKey?.GetValue("ProductName") as string;

                                if (!string.IsNullOrEmpty(productName))
                                {
                                    // Either the x64 or the x86 product is enough; the scan stops
                                    // at the first match.
                                    if (productName.Equals(Ant64ProdcutName) || productName.Equals(Ant86ProdcutName))
                                    {
                                        hasDriverInstalled = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // A missing products key also leaves the flag false, so the drivers are installed.
                if (!hasDriverInstalled)
                {
                    Logger.Info("Velopack: TryInstallAntDrivers - Installing Ant Drivers");
                    InstallDrivers();
                }
                else
                {
                    Logger.Info("Velopack: TryInstallAntDrivers - Ant Drivers are already installed!");
                }

            }
            catch (Exception e)
            {
                Logger.Warn($"Velopack: TryInstallAntDrivers - Failed to get Dorleren driver install location: {e}");
            }
        }

        /// <summary>
        /// Cleanup processes that were running.
        /// </summary>
        private static void Cleanup()
        {
            // Setting the fields to null makes a second Cleanup call do nothing.
            Mutex?.Close();
            SharedMutex?.Close();
            Mutex = null;
            SharedMutex = null;

            if (IpcServerChannel != null)
            {
                // Unregistering frees the port name so a new instance can register it.
                ChannelServices.UnregisterChannel(IpcServerChannel);
                IpcServerChannel = null;
            }
        }

        /// <summary>
        /// Marshal-by-reference: a second instance gets a proxy, and the method runs inside the
        /// first instance's process.
        /// </summary>
        private sealed class IpcRemoteService : MarshalByRefObject
        {
            public void InvokeFirstInstance(string[] args)
            {
                // Remoting calls arrive off the UI thread, so the arguments are handed to the
                // dispatcher; InvokeAsync lets the caller return without waiting. If there is no
                // current Application yet, the arguments are dropped.
                System.Windows.Application.Current?.Dispatcher?.InvokeAsync(() =>
                {
                    ((App)System.Windows.Application.Current).HandleCommandLineArgs(args);
                });
            }

            /// <summary>
            /// A null lease keeps the published object alive for the life of the process instead of
            /// letting a remoting lease expire.
            /// </summary>
            public override object InitializeLifetimeService() => null;
        }

        private static bool TryInitializeAsFirstInstance(string[] args)
        {
            var firstInstance = false;
            try
            {
                // firstInstance is true only when this process created the mutex; if the
                // constructor throws, it stays false and the process behaves as a second instance.
                Mutex = new Mutex(true, ExpressMutexId, out firstInstance);
            }
            catch { }

            try
            {
                if (firstInstance)
                {
                    // Starts as true so that a failure creating the shared mutex does not block
                    // startup.
                    var result = true;
                    try
                    {
                        SharedMutex = new Mutex(true, SharedAppMutex + "-" + Environment.UserName, out result);
                    }
                    catch { }

                    // Another app holds the shared mutex, so a message is shown and Main exits
                    // without running App.
                    if (!result)
                    {
                        MessageBox.Show(Properties.Resources.AnotherDorlerenApplicationRunningMessage, Properties.Resources.AnotherDorlerenApplicationRunningTitle);
                        return false;
                    }

                    // Low filter level limits deserialization to basic types, which is enough for
                    // the string array passed by InvokeFirstInstance.
                    var serverProvider = new BinaryServerFormatterSinkProvider
                    {
                        TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low
                    };

                    // exclusiveAddressUse stops another process from owning the same port name,
                    // and authorizedGroup limits connections to the current Windows identity.
                    IpcServerChannel = new IpcServerChannel(new Dictionary<string, string>
                    {
                        ["name"] = ExpressMutexId,
                        ["portName"] = ExpressMutexId,
                        ["exclusiveAddressUse"] = "true",
                        ["authorizedGroup"] = WindowsIdentity.GetCurrent().Name
                    }, serverProvider);

                    ChannelServices.RegisterChannel(IpcServerChannel, true);

                    // Published under the same name the client appends to the ipc URL below, so
                    // the two sides must stay in step.
                    RemotingServices.Marshal(new IpcRemoteService(), nameof(IpcRemoteService));
                }
                else
                {
                    // Any failure to connect or forward is swallowed by the outer catch; the
                    // method still returns false, so this process exits.
                    ChannelServices.RegisterChannel(new IpcClientChannel(), true);
                    var serviceUrl = "ipc://" + ExpressMutexId + "/" + nameof(IpcRemoteService);

                    var rs = (IpcRemoteService)RemotingServices.Connect(typeof(IpcRemoteService), serviceUrl);
                    rs?.InvokeFirstInstance(args);
                }
            }
            catch { }

            // The first instance keeps Mutex, SharedMutex and the channel until Cleanup.
            return firstInstance;
        }

        /// <summary>
        /// Deletes the dorleren data.
        /// </summary>
        private static void DeleteDorlerenData()
        {
            // Fixed locations across Program Files, ProgramData, LocalAppData and the LocalService
            // profiles; any that do not exist are logged and skipped.
            var dirs = new List<DirectoryInfo>() {
                new DirectoryInfo(@"C:\Program Files (x86)\Dorleren\USB_Drivers"),
                new DirectoryInfo(@"C:\Program Files (x86)\Dorleren\SelfUpdater"),
                new DirectoryInfo(@"C:\Program Files (x86)\Dorleren\Express Elevated Installer"),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\CoreService")),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Events")),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Logs")),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Passkeys")),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\Express")),
                new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Dorleren\express")),
                new DirectoryInfo(@"C:\Documents and Settings\LocalService\Application Data\Dorleren\Core Update Service"),
                new DirectoryInfo(@"C:\Windows\ServiceProfiles\LocalService\AppData\Roaming\Dorleren\Core Update Service"),
            };

            DeleteDirectories(dirs);

            // The core overrides file lies outside the deleted folders, so it is removed
            // separately after them.
            var coreOverridesPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Dorleren\core_overrides.xml");
            if (File.Exists(coreOverridesPath))
            {
                File.Delete(coreOverridesPath);
            }

            Logger.Info("DeleteDorlerenData finished");
        }

        /// <summary>
        /// Deletes the directories.
        /// </summary>
        /// <param name="directories">Directories.</param>
        private static void DeleteDirectories(List<DirectoryInfo> directories)
        {
            foreach (var dir in directories)
            {
                try
                {
                    // Each directory has its own try, so a failure on one does not stop the rest
                    // from being deleted.
                    if (dir.Exists)
                    {
                        Logger.Info("Deleting files from: " + dir.FullName);
                        // Read-only flags are cleared first because a recursive Delete fails on
                        // read-only files.
                        DeleteAllFiles(dir);
                        dir.Delete(true);
                        Logger.Info("Deleted directory: " + dir.FullName);
                    }
                    else
                    {
                        Logger.Warn("Can't Delete directory: " + dir.FullName + ", it does not exist");
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error($"There was an error deleting files during uninstall: {ex}");
                }
            }
        }

        /// <summary>
        /// Deletes all files from dir
        /// </summary>
        /// <param name="dir">Dir.</param>
        private static void DeleteAllFiles(DirectoryInfo dir)
        {
            // Clears the read-only flag on each top-level file before deleting it.
            foreach (FileInfo fi in dir.GetFiles())
            {
                //Using a NOT to unset by (ANDing) All but LOC 
                fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
                fi.Delete();
            }

            // For each subfolder, read-only flags are cleared on all nested files; a failure there
            // is logged but Delete is still tried, and its exception goes up to DeleteDirectories.
            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                try
                {
                    foreach (FileInfo fi in di.GetFiles("*", SearchOption.AllDirectories))
                    {
                        //Using a NOT to unset by (ANDing) All but LOC 
                        fi.Attributes &= ~FileAttributes.ReadOnly;
                    }
                }
                catch (Exception)
                {
                    Logger.Error("Deleting directory: " + di.FullName);
                }
                di.Delete(true);
            }
        }
    }
}
