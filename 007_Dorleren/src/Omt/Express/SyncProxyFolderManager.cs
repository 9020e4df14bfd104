using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using Autofac;
using NLog;
using LogManager = NLog.LogManager;

namespace Dorleren.Omt.Express
{
    /// <summary>
    /// Keeps two device folders in step: device folders under the service path get a legacy copy of
    /// DorlerenDevice.xml, and FIT and TCX files written under the legacy path are moved into the
    /// service path after a short quiet period.
    /// </summary>
    internal sealed class SyncProxyFolderManager : IDisposable, IStartable
    {
        /// <summary>
        /// Machine-wide folder read by the background service; the legacy folder below is per user,
        /// so each user profile gets its own mirror.
        /// </summary>
        private static readonly string CsProxySupportPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren\\CoreService\\LegacyProxy");
        private static readonly string LegacyProxySupportPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Dorleren\\Devices");
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly FileSystemWatcher m_fitFileWatcher;
        private readonly FileSystemWatcher m_tcxFileWatcher;
        private readonly FileSystemWatcher m_deviceFileWatcher;
        private readonly List<String> m_pendingFiles;
        private readonly Timer m_timer;

        public SyncProxyFolderManager()
        {
            // A failure here returns early, leaving every field null, so the timer and watchers
            // are never created and Dispose must tolerate nulls.
            try
            {
                Directory.CreateDirectory(CsProxySupportPath);
                EnsureProxyFolders();
            }
            catch (Exception ex)
            {
                Logger.Warn("An exception occurred while attempting to create a proxy directory.", ex);
                return;
            }

            // Runs after EnsureProxyFolders, which enumerates this path; the path is created just
            // before that call, so here it already exists.
            try
            {
                Directory.CreateDirectory(CsProxySupportPath);
            }
            catch (Exception ex)
            {
                Logger.Warn("An exception occurred while attempting to create a proxy directory.", ex);
                return;
            }

            m_pendingFiles = new List<String>();
            m_timer = new Timer();
            m_timer.Elapsed += TimerOnElapsed;
            m_timer.AutoReset = false;
            // Watchers that fail to construct stay null; the ones created before the failure keep
            // raising events.
            try
            {
                // FileSystemWatcher filters match case-insensitively on Windows, so "*.FIT" also
                // catches ".fit".
                m_fitFileWatcher = new FileSystemWatcher(LegacyProxySupportPath, "*.FIT")
                {
                    EnableRaisingEvents = true,
                    IncludeSubdirectories = true
                };
                m_fitFileWatcher.Created += FileWatcherOnCreated;

                m_tcxFileWatcher = new FileSystemWatcher(LegacyProxySupportPath, "*.TCX")
                {
                    EnableRaisingEvents = true,
                    IncludeSubdirectories = true
                };
                m_tcxFileWatcher.Created += FileWatcherOnCreated;

                // A new XML file anywhere under the service folder means a device may have
                // appeared, so the legacy mirror is rebuilt.
                m_deviceFileWatcher = new FileSystemWatcher(CsProxySupportPath, "*.xml")
                {
                    EnableRaisingEvents = true,
                    IncludeSubdirectories = true
                };
                m_deviceFileWatcher.Created += DeviceFileWatcherOnCreated;
            }
            catch (Exception ex)
            {
                Logger.Warn("An exception occurred while configuring FileSystemWatcher.", ex);
            }
        }

        /// <summary>
        /// Only detaches handlers; the watchers keep raising events until collected because they
        /// are not disposed here.
        /// </summary>
        public void Dispose()
        {
            if (m_timer != null)
            {
                m_timer.Elapsed -= TimerOnElapsed;
            }
            if (m_fitFileWatcher != null)
            {
                m_fitFileWatcher.Created -= FileWatcherOnCreated;
            }
            if (m_tcxFileWatcher != null)
            {
                m_tcxFileWatcher.Created -= FileWatcherOnCreated;
            }
            if (m_deviceFileWatcher != null)
            {
                m_deviceFileWatcher.Created -= DeviceFileWatcherOnCreated;
            }
        }

        /// <summary>
        /// Empty because all setup happens in the constructor; implementing IStartable makes
        /// Autofac build this instance when the container starts.
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// Static because it only touches static paths; failures are logged so one bad folder does
        /// not stop later events.
        /// </summary>
        private static void DeviceFileWatcherOnCreated(Object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            try
            {
                EnsureProxyFolders();
            }
            catch (Exception ex)
            {
                Logger.Warn("Error while creating the proxy folder.", ex);
            }
        }

        /// <summary>
        /// Safe to call repeatedly: a unit whose legacy DorlerenDevice.xml already exists is
        /// skipped, so File.Copy never meets an existing target.
        /// </summary>
        private static void EnsureProxyFolders()
        {
            // CS Proxy folder is a copy of the Legacy Proxy folder
            Directory.CreateDirectory(LegacyProxySupportPath);

            // Each subfolder name is a unit id and is reused unchanged as the legacy subfolder
            // name.
            foreach (String folderPath in Directory.GetDirectories(CsProxySupportPath))
            {
                var unitId = Path.GetFileName(folderPath);
                var legacyFolderPath = Path.Combine(LegacyProxySupportPath, unitId);

                if (File.Exists(Path.Combine(legacyFolderPath, "DorlerenDevice.xml")))
                {
                    continue;
                }

                var csFolderPath = Path.Combine(CsProxySupportPath, unitId);

                // The NewFiles folder is needed for Legacy Dorleren Blue/Lites
                Directory.CreateDirectory(Path.Combine(legacyFolderPath, "NewFiles"));

                var sourceFilePath = Path.Combine(csFolderPath, "DorlerenDevice.xml");
                var targetFilePath = Path.Combine(legacyFolderPath, "DorlerenDevice.xml");
                // A unit whose service folder has no DorlerenDevice.xml yet is skipped until the
                // file appears.
                if (!File.Exists(sourceFilePath))
                {
                    continue;
                }
                File.Copy(sourceFilePath, targetFilePath);
            }
        }

        /// <summary>
        /// Move .FIT and .TCX files from Legacy proxy support to Core service one
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The arguments associated with the event.</param>
        private void FileWatcherOnCreated(Object sender, FileSystemEventArgs args)
        {
            // Created events arrive on thread-pool threads, so the list and the timer are changed
            // under the same lock the timer handler takes.
            lock (m_pendingFiles)
            {
                m_pendingFiles.Add(args.FullPath);

                // Setting Interval again restarts the countdown, so files arriving in a burst are
                // handled together 2 seconds after the last one.
                m_timer.Interval = 2000;

                // Defensively enable the timer
                m_timer.Enabled = true;
            }
        }

        /// <summary>
        /// Runs once per quiet period because AutoReset is false; the next Created event starts it
        /// again.
        /// </summary>
        private void TimerOnElapsed(Object sender, ElapsedEventArgs elapsedEventArgs)
        {
            lock (m_pendingFiles)
            {
                foreach (String fileName in m_pendingFiles)
                {
                    // Turns the full path into a path relative to the legacy root, e.g.
                    // "...\Devices\123\Activity\a.fit" becomes "123\Activity\a.fit", which keeps
                    // the same layout under the service folder.
                    var relativeFolderPath = fileName.Replace(LegacyProxySupportPath, String.Empty).Trim(Path.DirectorySeparatorChar);
                    if (String.IsNullOrWhiteSpace(relativeFolderPath))
                    {
                        Logger.Warn("Legacy Proxy Folder Watcher: Unknown folder ");
                        // Leaves the method without reaching Clear, so every entry, including the
                        // ones already moved, stays queued for the next tick.
                        return;
                    }

                    try
                    {
                        var folderName = Path.GetDirectoryName(relativeFolderPath);
                        if (!String.IsNullOrWhiteSpace(folderName) && (!Directory.Exists(Path.Combine(CsProxySupportPath, folderName))))
                        {
                            Directory.CreateDirectory(Path.Combine(CsProxySupportPath, folderName));
                        }

                        var targetPath = Path.Combine(CsProxySupportPath, relativeFolderPath);
                        // File.Move fails if the target exists or the file is still locked; the
                        // error is logged and the entry is dropped by Clear below.
                        File.Move(fileName, targetPath);
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn("Couldn't move file to Core Service's proxy folder");
                        Logger.Warn(ex);
                    }
                }

                m_pendingFiles.Clear();
            }
        }
    }
}
