using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Velopack;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Application;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.Settings
{
    public class AboutViewModel : ViewModelBase, ISettingsPage
    {
        // static strings
        private static readonly string DownloadPath = Path.GetTempPath();

        /// <summary>
        /// Sent as ApplicationName in every update request.
        /// </summary>
        private const string ApplicationId = "express-windows";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        // internal fields
        private UpdateStatusStates m_updateStatus;
        private double m_progress;

        // external services
        private readonly IUpdateService m_updateService;
        private readonly INavigationService m_navService;
        private readonly HttpMessageHandler m_handler;
        private readonly ILinkProcess m_linkProcess;
        private readonly IDownloadService m_downloadService;
        private readonly Service.Subscription.ISubService m_subService;
        private readonly VelopackUpdateManager m_velopackUpdateManager;
        private readonly FileVersionInfo m_clientVersionInfo;

        /// <summary>
        /// Holds the raw version number of an available update, while the UpdateVersion getter
        /// returns it wrapped in a message.
        /// </summary>
        private string m_clientUpdateVersion;

        //Commands
        private readonly AsyncCommand m_installUpdatesCommand;
        private readonly AsyncCommand m_checkForUpdatesCommand;
        private readonly RelayCommand m_copyrightInfoCommand;
        //Download Tasks

        private TaskAdapter m_downloadTask;
        /// <summary>
        /// Null until a check finds an update; CheckForApplicationUpdatesAsync and
        /// DownloadAndInstallAsync both branch on whether it is set.
        /// </summary>
        private IApplicationUpdate m_update;

        public string Version
        {
            // Formats a fixed version string into the resource rather than reading
            // m_clientVersionInfo.
            get {return string.Format(Resources.ApplicationVersion, "7.29.1+6f36140f");}
        }

        public string UpdateVersion
        {
            get
            {
                // Returns empty until a version has been assigned, so a bound label shows nothing;
                // once a check stores a version, the getter wraps it in the ExpressUpdateAvailable
                // message.
                if(!string.IsNullOrWhiteSpace(m_clientUpdateVersion))
                {
                    return string.Format(Resources.ExpressUpdateAvailable, m_clientUpdateVersion);
                }
                return string.Empty;
            }
            // The setter stores the value as given, so only raw version numbers should be
            // assigned; writing back the getter's formatted text would format it twice.
            set { Set(() => UpdateVersion, ref m_clientUpdateVersion, value); }
        }

        public string Copyright
        {
            get
            {
                // Takes the first span of two four-digit numbers joined by a hyphen; with no such
                // span Value is empty and the message is formatted with an empty range. A null
                // LegalCopyright makes Regex.Match throw.
                string yearRange = Regex.Match(m_clientVersionInfo.LegalCopyright, @"\d{4}-\d{4}").Value;
                return string.Format(Resources.ApplicationCopyright, yearRange);
            }
        }

        public AsyncCommand CheckForUpdatesCommand
        {
            get {return m_checkForUpdatesCommand;}
        }

        public AsyncCommand InstallUpdatesCommand
        {
            get {return m_installUpdatesCommand;}
        }

        public RelayCommand CopyrightInfoCommand
        {
            get {return m_copyrightInfoCommand;}
        }

        public TaskAdapter DownloadTask
        {
            get {return m_downloadTask;}
            set {Set(() => DownloadTask, ref m_downloadTask, value);}
        }

        public IApplicationUpdate ApplicationUpdate
        {
            get {return m_update;}
            set {Set(() => ApplicationUpdate, ref m_update, value);}
        }

        public UpdateStatusStates UpdateStatus
        {
            get {return m_updateStatus;}
            set {Set(() => UpdateStatus, ref m_updateStatus, value);}
        }

        public string Title
        {
            get {return Resources.About; }
        }

        public string DorlerenPrivacyTitle
        {
            get
            {
                // Each privacy title fills the same PrivacyPolicy resource with a different name.
                return string.Format(Resources.PrivacyPolicy, "Dorleren");
            }
        }
        public string ConnectPrivacyTitle
        {
            get
            {
                return string.Format(Resources.PrivacyPolicy, "Connect");
            }
        }

        public string GolfPrivacyTitle
        {
            get
            {
                return string.Format(Resources.PrivacyPolicy, "Golf");
            }
        }

        public string OutdoorRecreationPrivacyTitle
        {
            get
            {
                return string.Format(Resources.PrivacyPolicy, "Outdoor and Recreation");
            }
        }

        public AboutViewModel(IUpdateService updateService, INavigationService navService, HttpMessageHandler handler, ILinkProcess linkProcess, IDownloadService downloadService, Service.Subscription.ISubService subService, VelopackUpdateManager velopackUpdateManager)
        {
            // Each dependency is required; the first null argument throws before later fields are
            // assigned.
            m_updateService = updateService ?? throw new ArgumentNullException(nameof(updateService));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_handler = handler ?? throw new ArgumentNullException(nameof(handler));
            m_linkProcess = linkProcess ?? throw new ArgumentNullException(nameof(linkProcess));
            m_downloadService = downloadService ?? throw new ArgumentNullException(nameof(downloadService));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            m_velopackUpdateManager = velopackUpdateManager ?? throw new ArgumentNullException(nameof(velopackUpdateManager));

            // Set through the property so bindings are notified of the starting state.
            UpdateStatus = UpdateStatusStates.HasNotCheckedForUpdates;

            // Each async command hands its method a CancellationToken; InstallUpdatesCommand's
            // CancelCommand is what SaveSettingsAsync triggers.
            m_installUpdatesCommand = new AsyncCommand(DownloadAndInstallAsync);
            m_checkForUpdatesCommand = new AsyncCommand(CheckForApplicationUpdatesAsync);
            m_copyrightInfoCommand = new RelayCommand(OpenCopyrightInfo);

            Assembly assembly = Assembly.GetExecutingAssembly();
            // Version data comes from the assembly's file on disk at its Location.
            m_clientVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
        }

        public async Task SaveSettingsAsync()
        {
            // Cancels an install in progress when the page saves; nothing is awaited, so the
            // returned task completes at once.
            InstallUpdatesCommand.CancelCommand.Execute(null);
        }

        private async Task VelopackCheckForAppUpdateAsync(CancellationToken token)
        {
            var update = await m_velopackUpdateManager.CheckForAppUpdate(token);

            if(update != null && !update.IsDowngrade)
            {
                UpdateStatus = UpdateStatusStates.UpdateAvailable;
                UpdateVersion = update.TargetFullRelease.Version.ToString();
            }
            else
            {
                UpdateStatus = UpdateStatusStates.UpToDate;
                Logger.Info("Express is up to date.");
            }
        }

        private void OpenCopyrightInfo()
        {
            m_navService.ShowModal<CopyrightViewModel>();
        }

        private async Task DownloadAndInstallVelopackAsync(CancellationToken token)
        {
            try
            {
                UpdateStatus = UpdateStatusStates.IsDownloading;
                var updateInfo = await m_velopackUpdateManager.CheckForAppUpdate(token);
                if (updateInfo != null && !updateInfo.IsDowngrade)
                {
                    bool success = await m_velopackUpdateManager.StartAppUpdate(updateInfo, token);
                    if (success)
                    {
                        token.ThrowIfCancellationRequested();
                        MessageViewModel navVm = MessageViewModel.CreateSingleOptionMessage(Resources.DownloadComplete, Resources.SquirrelUpdateFoundToolTip, Resources.OkButton);
                        m_navService.ShowModal(navVm);
                        Logger.Info($"Successfully Updated Express to {updateInfo.TargetFullRelease.Version}");
                    }                    
                }
            }
            catch (Exception e) when (e is OperationCanceledException || e is ObjectDisposedException)
            {
                UpdateStatus = UpdateStatusStates.DownloadFailed;
                Logger.Error(e, "Cancled application update due to token cancelation or user navigated away");
            }
            catch (Exception e)
            {
                UpdateStatus = UpdateStatusStates.DownloadFailed;
                Logger.Error(e, "Failed to download application update");
            }
        }

        private async Task CheckForApplicationUpdatesAsync(CancellationToken token)
        {
            // Once an update has been found, later checks return immediately, so UpdateStatus and
            // UpdateVersion keep their values; only a null ApplicationUpdate leads to a new
            // request.
            if(ApplicationUpdate != null)
            {
                return;
            }

            ApplicationUpdate = null;

            // NoCache asks for a fresh answer each time, and Version carries the assembly's file
            // version so the service can judge whether a newer build exists.
            var request = new GetApplicationUpdateRequest()
            {
                Locale = Service.Shared.Locale.LocaleHelper.GetDorlerenLocale(),
                ApplicationName = ApplicationId,
                Version = m_clientVersionInfo.FileVersion,
                CacheLevel = Service.Utility.RequestCacheLevel.NoCache
            };

            try
            {
                // A response whose Update is null means the client is current.
                ApplicationUpdate = (await m_updateService.GetApplicationUpdateAsync(request)).Update;

                if (ApplicationUpdate != null)
                {
                    UpdateStatus = UpdateStatusStates.UpdateAvailable;
                    UpdateVersion = ApplicationUpdate.NewVersionNumber;
                }
                else
                {
                    UpdateStatus = UpdateStatusStates.UpToDate;
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown to the command; UpdateStatus keeps whatever it
                // held before the check.
                Logger.Error(e, "Failed check for application update");
                throw;
            }
        }

        /// <summary>
        /// Does nothing without a stored update or with a blank path, leaving the application
        /// running.
        /// </summary>
        private void InstallApplicationUpdate(string downloadFilePath)
        {
            // make sure we have update and download path
            if(ApplicationUpdate != null &&
               !String.IsNullOrWhiteSpace(downloadFilePath))
            {
                // full download file path
                string fullFilePath = Path.Combine(DownloadPath, downloadFilePath);

                // start the update file... this will close OEX
                if(m_linkProcess.TryStart(fullFilePath))
                {
                    // shutdown this process
                    System.Windows.Application.Current.Shutdown();
                }
            }
        }

        private async Task<String> DownloadApplicationUpdateAsync(CancellationToken token)
        {
            // Set before the download begins so the UI shows progress; a successful download
            // leaves it in this state, since installing follows.
            UpdateStatus = UpdateStatusStates.IsDownloading;
            try
            {
                // Wraps the stored update's single downloadable in one request; ApplicationUpdate
                // must be set, which DownloadAndInstallAsync ensures.
                DownloadRequest downloadRequest = new DownloadRequest("express-app-update",  new[] {ApplicationUpdate.Downloadable});
                DownloadResponse response = await m_downloadService.DownloadAsync(downloadRequest);

                // An empty file list yields an empty string, which the caller reads as a stop
                // signal; otherwise the first file's path is returned.
                if (response.Files.FirstOrDefault() == null)
                {
                    return string.Empty;
                }
                return response.Files.First().FilePath;
            }
            catch (Exception e)
            {
                // Failures are logged, marked DownloadFailed and turned into an empty string, so
                // DownloadAndInstallAsync ends quietly instead of throwing.
                Logger.Error(e, "Failed to download application update");
                UpdateStatus = UpdateStatusStates.DownloadFailed;
                return string.Empty;
            }
        }

        private async Task DownloadAndInstallAsync(CancellationToken token)
        {
            // Installing requires a prior successful check; without a stored update the command
            // does nothing.
            if (ApplicationUpdate is null)
            {
                return;
            }
            var file = await DownloadApplicationUpdateAsync(token);

            if (string.IsNullOrWhiteSpace(file))
            {
                return;
            }

            // Checked after the download and before starting the file, so a cancel from
            // SaveSettingsAsync during the download throws OperationCanceledException to the
            // command and prevents the install and shutdown.
            token.ThrowIfCancellationRequested();

            InstallApplicationUpdate(file);
        }
    }
}
