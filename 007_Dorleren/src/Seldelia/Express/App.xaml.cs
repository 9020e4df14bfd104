/*
 * Starts and runs the WPF desktop client. Application_Startup sends a launch event, builds an
 * Autofac container from AppContainer plus its own WPF registrations, copies key services into
 * fields, sets up the proxy and CefSharp, and shows the main window unless launched with
 * /minimized. The service fields are null until startup resolves them, and the crash and window
 * handlers check for that. Domain and dispatcher exceptions go to ProcessUnhandledExceptionAsync,
 * which tracks the error, asks the user through a modal, reports it, may start a relaunch and then
 * shuts down. Opening and closing a main window changes download priority and decides whether
 * closing ends the app, while Velopack helpers show an install EULA and run timed self-update
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Abstractions;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Autofac;
using Autofac.Core;
using CefSharp;
using CefSharp.Wpf;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Express.Handlers;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Net;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.Sync;
using Dorleren.Omt.Express.UI;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;
using Dorleren.Omt.Express.UI.AddDevice.Help;
using Dorleren.Omt.Express.UI.AddVessel;
using Dorleren.Omt.Express.UI.Consent;
using Dorleren.Omt.Express.UI.DeviceDashboard;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement;
using Dorleren.Omt.Express.UI.DeviceHub;
using Dorleren.Omt.Express.UI.ErrorHandling;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Updates.WebInstall;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Express.UI.Styles;
using Dorleren.Omt.Express.Update;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Velopack;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Shared.Net;
using Dorleren.Omt.Service.Shared.Wav;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Shared.Net;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Microsoft.Extensions.Logging;
using NLog;
using NLog.Extensions.Logging;
using Operations;
using Operations.Marine;
using DeviceManagement;
using DeviceManagement.Ant;
using Networking;
using Networking.Geolocation;
using Networking.Omt;
using Newtonsoft.Json;
using Services;
using Services.Analytics;
using Services.Generated.DisplayNames;
using Testably.Abstractions;
using Utilities;
using Velopack;


namespace Dorleren.Omt.Express
{
   /// <summary>
   /// Interaction logic for App.xaml
   /// </summary>
   public partial class App : Application
   {
      #region Private Member Variables

      /// <summary>
      /// Set by the first crash to reach ProcessUnhandledExceptionAsync and never cleared, so a
      /// later exception, such as one raised while the error modal is open, returns at once instead
      /// of stacking a second modal before the shutdown.
      /// </summary>
      private static bool s_isHandlingUncaughtException;
      private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

      private const string ApplicationComponent = "Express";

      /// <summary>
      /// Created with the other field initializers; Application_Startup shows and closes it only
      /// when the launch is not minimized.
      /// </summary>
      private readonly SplashScreen m_splashScreen = new SplashScreen("Resources\\Graphics\\splash_screen.png");

      /// <summary>
      /// Optional JSON file in the app data folder that VelopackCheckForAppUpdateAsync reads to
      /// turn self-update checks off.
      /// </summary>
      private readonly string _overridesPath = Path.Combine(PathUtils.GetAppDataPath(), "overrides.json");

      /// <summary>
      /// These stay null until Application_Startup resolves them, so handlers that can run earlier,
      /// such as the crash path and window events, test for null first.
      /// </summary>
      private IEventService m_eventService;
      private IDownloadService m_downloadService;
      private IUpdateService m_updateService;
      private ISubService m_subService;
      private INavigationService m_navigationService;
      private IOperationService m_operationService;

      /// <summary>
      /// Null until the builder is built, which is why Application_Exit uses a null check before it
      /// reaches Cef.Shutdown.
      /// </summary>
      private IContainer _container;
      private AppInsightsAnalytics _telemetry;

      /// <summary>
      /// Keeping the timer in a field keeps it referenced for the life of the app, because an
      /// unreferenced System.Threading.Timer can be collected and stop firing.
      /// </summary>
      private Timer m_updateTimer;
      /// <summary>
      /// Stored only so that each callback can log when the next check is due.
      /// </summary>
      private static int m_updateTimerInterval;

      private MainWindow _window;

      #endregion

      #region Constructor

      public App()
      {
         // These are hooked in the constructor, before Startup runs, so a failure anywhere during
         // startup still reaches the crash path.
         AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;
         Current.DispatcherUnhandledException += CurrentDispatcherUnhandledException;
         TaskScheduler.UnobservedTaskException += TaskSchedulerUnobservedTaskException;
      }
      #endregion

      /// <summary>
      /// Uses m_subService, so it can only run after Application_Startup has resolved it. It turns
      /// the first argument into a URI and publishes that URI as a Message for subscribers.
      /// </summary>
      public void HandleCommandLineArgs(string[] args)
      {
         Logger.Info("Client instance launched with command args: " + string.Join(". ", args));
         var uriBuilder = string.IsNullOrWhiteSpace(args.FirstOrDefault()) ? new UriBuilder("basiclaunch", "launch") : new UriBuilder(args[0].Trim());
         m_subService.Publish(new Message(uriBuilder.Uri.ToString()));
      }

      private async void Application_Startup(object sender, StartupEventArgs e)
      {
         // One id per run, shared by the log, the telemetry client and the container builder so
         // their records can be matched up.
         var sessionId = Guid.NewGuid();
         Logger.Info($"SessionId: {sessionId}");

         // Init Telemetry
         var appSetting = ApplicationSettings.Get();
         _telemetry = new AppInsightsAnalytics(appSetting.InstallationGuid, sessionId);
         // Sent before any window exists, so the launch is counted even if startup fails later.
         SendLaunchEvent(_telemetry);

         Resources.MergedDictionaries.Add(new Images(_telemetry));

         // A case-insensitive substring test: "/MINIMIZED" and "x/minimized" both match, but
         // "-minimized" does not. A minimized launch skips the splash screen, the main window and
         // the command-line handling below.
         var launchMinimized = e.Args.Any((x) => x.ToLower().Contains("/minimized"));

         if (!launchMinimized)
         {
            m_splashScreen.Show(false);
         }

         LogLaunch();

         // Must run on the UI thread before anything uses DispatcherHelper to send work back to
         // that thread.
         DispatcherHelper.Initialize();

         ServiceMain.MigrateAntPasskeys();

         // AppContainer supplies the non-WPF registrations and scans this assembly's types for
         // view models, completables and pods. The registrations added next are the WPF-bound
         // ones.
         var builder = await AppContainer.CreateBuilderAsync(sessionId, appSetting, _telemetry, Assembly.GetExecutingAssembly().GetTypes());
         builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();
         builder.RegisterType<MainWindowViewModel>().SingleInstance();
         builder.RegisterType<TaskBarInfo>().AsImplementedInterfaces().SingleInstance();
         builder.RegisterType<TrayManager>().AsImplementedInterfaces().SingleInstance();
         // Registered only as IStartable, so Autofac creates and starts it when the container is
         // built, and nothing resolves it directly.
         builder.RegisterType<MessageHandler>().As<IStartable>().SingleInstance();
         // Not a single instance, so every resolve creates a new window, and MainWindowOnActivated
         // attaches to each one.
         builder.RegisterType<MainWindow>()
            .OnActivated(MainWindowOnActivated);

         _container = builder.Build();

         // A failed migration is logged, and startup continues with whatever settings already
         // exist.
         try
         {
            ConfigurationService.MigrateConfigurationSettings(_container.Resolve<ISerializationHelper>());
         }
         catch (Exception ex)
         {
            Logger.Error(ex, "Failed to migrate ConfigurationSettings to ApplicationSettings");
         }

         // On any failure ShowFullError keeps its current value, and the empty catch lets startup
         // carry on.
         try
         {
            // Prime the MessageViewModel in case it has not made it's way over already
            MessageViewModel.ShowFullError = await _container.Resolve<IWebtoolsService>().GetIsIntranetAsync();
         }
         catch
         {
            // ignored
         }

         // From this point on the service fields are non-null, which the crash path and the window
         // handlers rely on.
         m_eventService = _container.Resolve<IEventService>();
         m_updateService = _container.Resolve<IUpdateService>();
         m_downloadService = _container.Resolve<IDownloadService>();
         m_subService = _container.Resolve<ISubService>();
         m_navigationService = _container.Resolve<INavigationService>();
         m_operationService = _container.Resolve<IOperationService>();

         // Resolved only so that it gets constructed; the instance itself is not kept.
         _container.Resolve<IAuthManager>(); // resolve for initialization

         try
         {
            // The country code drives location-specific help strings. On failure it stays unset
            // and only a warning is logged.
            AddDeviceHelpItem.CurrentCountryCode = await _container.Resolve<IGeolocationRequests>().GetGeolocationAsync();
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Could not get geolocation used to flex location specific strings.");
         }

         // Applied before CefSharp starts and before any window is shown.
         LoadProxy(_container.Resolve<IProxyHelper>());

         var settings = new CefSettings();
         settings.LogSeverity = LogSeverity.Disable;

         // Initialized here on the startup thread; Application_Exit pairs it with Cef.Shutdown.
         Cef.Initialize(settings);

         // Set before the main window is resolved below.
         CefSharpSettings.LegacyJavascriptBindingEnabled = true;

         if (!launchMinimized)
         {
            _window = _container.Resolve<MainWindow>();

            // The splash screen fades out over 300 ms while the window appears.
            m_splashScreen.Close(TimeSpan.FromMilliseconds(300));
            _window.Show();

            // Arguments are published only after the window is shown. A minimized launch does not
            // publish them here.
            HandleCommandLineArgs(e.Args);
         }

         // The device service is started in both launch modes, after the UI work above.
         _container.Resolve<IDeviceService>().StartAsync();
      }

      /// <summary>
      /// Because of the Conditional attribute, calls to this method are compiled only when the
      /// VELOPACK symbol is defined.
      /// </summary>
      [Conditional("VELOPACK")]
      private void VelopackShowEULA(ApplicationSettings appSettings)
      {
         // Acceptance is saved to the settings, so the dialog appears only until it has been
         // accepted once.
         if (!appSettings.AcceptedInstallEULA)
         {
            Logger.Info("Velopack: VelopackShowEULA - Displaying Eula");
            var velopackEulaWindow = new VelopackEulaWindow();
            velopackEulaWindow.Owner = _window;
            // ShowDialog blocks until the dialog closes, so the accepted flag is final when it is
            // read below.
            velopackEulaWindow.ShowDialog();

            if (!velopackEulaWindow.EulaAcceptedAndContinued)
            {
               Logger.Info("Velopack: VelopackShowEULA - Eula Declined");

               // Declining ends the process with exit code 0, so the return after it is never
               // reached.
               Environment.Exit(0);

               return;
            }
            else
            {
               Logger.Info("Velopack: VelopackShowEULA - Eula Accepted");

               appSettings.AcceptedInstallEULA = true;
               // Saving the flag keeps the dialog from showing on later launches.
               appSettings.Save();
            }
         }
      }

      /// <summary>
      /// Every failure, including a malformed overrides file or a network error, is caught and
      /// logged, so the timer callback never sees an exception.
      /// </summary>
      private async Task VelopackCheckForAppUpdateAsync()
      {
         try
         { 
            // if override file exists and SkipAppUpdate is set to true skip update check
            if (File.Exists(_overridesPath))
            {
               // A file holding the JSON literal null gives a null cfg, which counts as not
               // skipping. Invalid JSON throws into the catch below, so no check runs that time.
               var cfg = JsonConvert.DeserializeObject<ExpressOverrides>(File.ReadAllText(_overridesPath));
               bool skip = cfg?.SkipAppUpdate ?? false;
               if (skip)
               {
                  Logger.Info("Velopack: VelopackCheckForAppUpdateAsync - Express update checks are disabled by override file.");
                  return;
               }
            }
            // Velopack - Check Express self-update
            var updateManager = new VelopackUpdateManager();
            var updateInfo = await updateManager.CheckForAppUpdate(default);
            // A null result means there is no update, and downgrades are not applied.
            if (updateInfo != null && !updateInfo.IsDowngrade)
            {
               // Published before the update starts, so subscribers get the target version before
               // the process ends.
               m_subService.Publish(new VelopackUpdateFoundMessage(updateInfo.TargetFullRelease.Version.ToString()));
               Logger.Info($"Velopack: VelopackCheckForAppUpdateAsync - Updating Express to {updateInfo.TargetFullRelease.SHA1}");
               // will self-terminate
               await updateManager.StartAppUpdate(updateInfo, default);

               // If the Express.exe updates & restarts at this point. The app closes will not complete below.
               Logger.Info($"Velopack: VelopackCheckForAppUpdateAsync - Successfully Updated Express to {updateInfo.TargetFullRelease.SHA1}");

               return;
            }

            Logger.Info("Velopack: VelopackCheckForAppUpdateAsync - Express is up to date.");
         }
         catch (Exception e)
         {
            Logger.Error(e, "Velopack: VelopackCheckForAppUpdateAsync - Failed Velopack Update");
         }
      }

      /// <summary>
      /// Also Conditional on VELOPACK, so calls to it exist only in builds that define the symbol.
      /// </summary>
      [Conditional("VELOPACK")]
      private void StartAppUpdateCheckAndTimer()
      {
         try
         {
            // Set random schedule of express update checks
            var now = DateTime.Now;
            // The upper bound of Random.Next is exclusive, so the interval is 36 to 48 whole
            // hours.
            var randomHours = new Random().Next(36, 49);

            var updateTime = now.AddHours(randomHours);

            // For example, 36 hours gives 129,600,000 ms and 48 hours gives 172,800,000 ms, both
            // well within int range.
            var interval = (int)(updateTime - now).TotalMilliseconds;

            m_updateTimerInterval = interval;

            // A due time of 0 runs the first check at once; after that the check repeats every
            // interval on a thread-pool thread.
            m_updateTimer = new Timer(AppUpdateTimerCallBack, null, 0, interval);
         }
         catch (Exception e)
         {
            Logger.Warn(e, "Velopack: StartAppUpdateCheckAndTimer - Failed to start random Express update check timer.");
         }
      }

      /// <summary>
      /// No exception can escape this async void callback, because VelopackCheckForAppUpdateAsync
      /// catches everything thrown inside it.
      /// </summary>
      private async void AppUpdateTimerCallBack(object state)
      {
         // The next time is now plus the stored interval, for example 36 hours from the moment the
         // callback fires.
         Logger.Info($"Velopack: AppUpdateTimerCallBack - Next app update check scheduled for: {DateTime.Now + TimeSpan.FromMilliseconds(m_updateTimerInterval)}");

         await VelopackCheckForAppUpdateAsync();
      }

      private void Application_Exit(object sender, ExitEventArgs e)
      {
         Logger.Info("Closing Express.");

         // Disposing the container also disposes the instances it owns. This happens before
         // CefSharp is shut down.
         _container?.Dispose();

         //Free up CefSharp Resources
         Cef.Shutdown();
      }

      [SecurityCritical]
      [HandleProcessCorruptedStateExceptions]
      private void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
      {
         // ExceptionObject is typed as object and may not be an Exception. In that case the as
         // cast gives null, which ProcessUnhandledExceptionAsync replaces with a placeholder.
         ProcessUnhandledExceptionAsync(e.ExceptionObject as Exception);
      }

      [SecurityCritical]
      [HandleProcessCorruptedStateExceptions]
      private void CurrentDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
      {
         // Marking the exception handled stops WPF from ending the process on its own, leaving the
         // modal, the report and the shutdown to ProcessUnhandledExceptionAsync.
         e.Handled = true;
         ProcessUnhandledExceptionAsync(e.Exception);
      }

      /// <summary>
      /// This is intended for debug.  This orphaned exception indicates some sloppy coding on our part.  Our apps are not
      /// intended to handle unhandled exceptions but rather to recover and stay alive.  This makes it a challenge to properly
      /// handle unobserved and uncaught exceptions which could be anywhere whereas synchronous methods are easier -- more contained.
      /// </summary>
      private void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
      {
         if (e?.Exception == null)
         {
            return;
         }

         Logger.Error(e.Exception, "Exception thrown by unobserved task.");

         // Marking it observed keeps the runtime's unobserved-task policy from escalating it. The
         // exception is only logged, with no crash modal.
         e.SetObserved();
      }

      /// <summary>
      /// The first call shows the crash modal, reports the error, may start a relaunch, and ends
      /// with exit code -1. Later calls return at once.
      /// </summary>
      private async Task ProcessUnhandledExceptionAsync(Exception error)
      {
         if (s_isHandlingUncaughtException)
         {
            return;
         }

         // Set before the first await, so a second exception raised while the modal is open sees
         // the flag.
         s_isHandlingUncaughtException = true;

         var exceptionName = "Unknown Exception";
         if (error == null)
         {
            // A null error becomes a placeholder ArgumentException, while the name stays "Unknown
            // Exception", so telemetry and the report still get an exception object.
            error = new ArgumentException("Error");
         }
         else
         {
            exceptionName = error.GetType().Name;
         }

         _telemetry?.TrackException(error);
         // Disposed right after tracking, so telemetry is not used again in this run.
         _telemetry?.Dispose();

         Logger.Error("Client Version: " + AssemblyUtil.Version);
         Logger.Error(error, "Unhandled Exception");

         // The modal needs m_navigationService. An exception thrown before the container is
         // resolved in Application_Startup finds none and closes without it.
         var response = m_navigationService?.ShowModal<UnexpectedErrorViewModel, UnexpectedErrorModalResponse>() ?? UnexpectedErrorModalResponse.Close;

         // sendLogs stays false and the message stays empty unless the user goes through the crash
         // report and picks something other than Close there.
         var sendLogs = false;
         var optionalMessage = string.Empty;
         if (response == UnexpectedErrorModalResponse.Report)
         {
            var crashReport = new CrashReportViewModel();
            // The crash report's answer replaces response, so the choice made there decides
            // whether the relaunch below happens. m_navigationService is non-null here, because
            // Report can only come from its modal.
            response = m_navigationService.ShowModal(crashReport);
            if (response != UnexpectedErrorModalResponse.Close)
            {
               sendLogs = true;
               optionalMessage = crashReport.OptionalMessage;
            }
         }

         // Reported whatever the user chose, with logs only when the user agreed. The exception
         // type name is passed as the event message.
         await ReportErrorEventAsync(exceptionName, error, sendLogs, optionalMessage);

         if (response == UnexpectedErrorModalResponse.Reopen)
         {
            // Builds a hidden cmd.exe command that checks the process list for express.exe and
            // starts this assembly's file again. UseShellExecute false and CreateNoWindow keep the
            // console from showing.
            var info = new ProcessStartInfo("cmd.exe");
            var arguments = new StringBuilder();
            arguments.Append("/c for /l %N in (1,1,10) do tasklist | find /i \"express.exe\" || ");
            arguments.Append("start \"\" \"" + Application.ResourceAssembly.Location + "\" && exit");
            info.Arguments = arguments.ToString();
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            Process.Start(info);
         }

         // Ends the app with exit code -1 for every choice, after any relaunch command has been
         // started.
         Shutdown(-1);
      }

      /// <summary>
      /// Needs m_eventService from startup, so a crash before that service was resolved is only
      /// logged. A failed send is logged and swallowed so that the crash path still reaches
      /// Shutdown.
      /// </summary>
      private async Task ReportErrorEventAsync(string message, Exception error, bool sendLogs, string optionalMessage)
      {
         if (m_eventService != null)
         {
            var errorEventRequest = new ErrorEventRequest
            {
               ErrorEvent = new ErrorEvent
               {
                  ApplicationComponent = ApplicationComponent,
                  ApplicationVersion = AssemblyUtil.Version,
                  Timestamp = DateTime.Now,
                  Message = message,
                  Culture = LocaleHelper.GetDorlerenLocale(),
                  Error = new ExceptionInfo(error),
               },
            };
            try
            {
               await m_eventService.ReportErrorEventAsync(errorEventRequest, sendLogs, optionalMessage);
            }
            catch (Exception ex)
            {
               Logger.Error(ex, "Could not reach service to transmit error.");
            }
         }
         else
         {
            Logger.Error("Error occurred before components could be built. Could not send event.");
         }
      }

      /// <summary>
      /// Null ProxySettings skips proxy setup, and a missing URL gives a null host and port 0. Any
      /// exception leaves the proxy unset and only logs a warning.
      /// </summary>
      private void LoadProxy(IProxyHelper proxyHelper)
      {
         try
         {
            var proxySettings = ApplicationSettings.Get().ProxySettings;
            if (proxySettings != null)
            {
               proxyHelper.SetProxy(ProxyInfo.CreateProxyInfo(proxySettings.ProxyOption, proxySettings.Url?.Host, proxySettings.Url?.Port ?? 0, proxySettings.Username, proxySettings.Password));
            }
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Failed to load proxy configuration");
         }
      }

      private void LogLaunch()
      {
         var assembly = Assembly.GetExecutingAssembly();
         Logger.Info(assembly.FullName);
         Logger.Info("Version: 7.29.1+6f36140f");
         Logger.Info("Current Dorleren Locale: " + LocaleHelper.GetDorlerenLocale() + " ");
      }

      /// <summary>
      /// Runs for each MainWindow the container creates. Opening a window raises download priority
      /// and turns background downloads off; MainWindowOnClosed does the reverse.
      /// </summary>
      private void MainWindowOnActivated(IActivatedEventArgs<MainWindow> activatedEventArgs)
      {
         // The handler removes itself when it fires, so each window carries exactly one Closed
         // handler at a time.
         activatedEventArgs.Instance.Closed += MainWindowOnClosed;

         try
         {
            // Each setting has its own try block, so a failure in one still lets the other run.
            m_downloadService?.SetDownloadPriority(DownloadPriority.High);
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Couldn't set download priority from main window open.");
         }

         try
         {
            m_updateService?.SetBackgroundDownloadPermission(false);
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Couldn't set background download permission from main window open.");
         }
      }

      /// <summary>
      /// Closing the window does not by itself end the app. The process stays alive when background
      /// running is on, when the settings cannot be read, or when the user declines to quit while
      /// operations are running.
      /// </summary>
      private async void MainWindowOnClosed(object sender, EventArgs eventArgs)
      {
         ((MainWindow)sender).Closed -= MainWindowOnClosed;

         // Navigation is reset to the root so that a window opened later starts there.
         m_navigationService.ForceBackToRoot();

         try
         {
            m_downloadService?.SetDownloadPriority(DownloadPriority.Low);
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Couldn't set download priority from main window close.");
         }

         try
         {
            m_updateService?.SetBackgroundDownloadPermission(true);
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Couldn't set background download permission from main window close.");
         }

         try
         {
            // For example, with RunExpressInBackground true the app keeps running with no window,
            // after the priority and permission changes above have been made.
            var userSettings = await SettingsManager.GetAsync<UserSettings>();
            if (userSettings.RunExpressInBackground)
            {
               return;
            }
         }
         catch (Exception ex)
         {
            Logger.Warn(ex, "Unable to get background execution permission from main window close.");
            // A failed read also keeps the process running instead of shutting it down.
            return;
         }

         try
         {
            // Live-track syncing on its own does not trigger the prompt, but any other running
            // operation type does. For example, one SyncLiveTracks plus one other operation
            // running shows the prompt.
            if (m_operationService.GetOperationQueueStatus().RunningOperations.Any(x => x.Type != OperationType.SyncLiveTracks))
            {
               Logger.Info("Attempting to close while operation is in progress");
               var messageModal = MessageViewModel.CreateMultiOptionMessage(global::Dorleren.Omt.Express.Properties.Resources.QuitConfirmTitle,
                  global::Dorleren.Omt.Express.Properties.Resources.QuitConfirmMessage, global::Dorleren.Omt.Express.Properties.Resources.Quit, global::Dorleren.Omt.Express.Properties.Resources.DontQuit);
               // A false result returns without cancelling operations or shutting down, so the
               // process lives on with the window already closed.
               if (!m_navigationService.ShowModal(messageModal, true))
               {
                  return;
               }

               // Running operations are cancelled before Shutdown is called.
               m_operationService.CancelAllOperations();
            }
         }
         catch (Exception ex)
         {
            // An error during this check falls through to the Shutdown below.
            Logger.Warn(ex, "Error attempting to notify user about running operations before close.");
         }

         Shutdown();
      }

      private void SendLaunchEvent(IAnalyticsProvider analytics)
      {
         // For example, a 1920x1080 primary screen sends ScreenResolution as "1920x1080". With no
         // primary screen the event is sent without properties.
         if (System.Windows.Forms.Screen.PrimaryScreen != null)
         {
            var props = new Dictionary<string, string>()
            {
               [nameof(AnalyticsEvents.ExpressLaunched.ScreenResolution)] = $"{System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width}x{System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height}"
            };
            analytics.TrackEvent(nameof(AnalyticsEvents.ExpressLaunched), props);
         }
         else
         {
            analytics.TrackEvent(nameof(AnalyticsEvents.ExpressLaunched));
         }
      }
   }

   /// <summary>
   /// The container that <see cref="App.Application_Startup"/> builds, but for the classes that hold WPF types, which
   /// App registers (the navigation service's windows, the main window and its view model's window state, the taskbar
   /// state, the tray icon and message handler that open the main window): kept out of App so that it loads where WPF
   /// does not. The view models, completables and pods are registered from the types given (App gives all of its own).
   /// </summary>
   public static class AppContainer
   {
      /// <summary>
      /// The builder is returned unbuilt so App can add its WPF registrations before Build. Order
      /// matters, because for the same service Autofac uses the last registration as the default.
      /// </summary>
      public static async Task<ContainerBuilder> CreateBuilderAsync(Guid sessionId, ApplicationSettings appSetting, AppInsightsAnalytics telemetry, Type[] uiTypes)
      {
         var builder = ServiceMain.GetServiceContainer(sessionId, "EXPRESS");
         // One NLog-backed factory is shared by the networking module and by every ILogger<T>
         // resolved from the container.
         var loggerFactory = LoggerFactory.Create(i => i.AddNLog());
         builder.RegisterInstance<ILoggerFactory>(loggerFactory);
         // SingleInstance on the open generic gives one logger for each closed type T.
         builder.RegisterGeneric(typeof(Microsoft.Extensions.Logging.Logger<>)).As(typeof(ILogger<>)).SingleInstance();

         var version = Assembly.GetExecutingAssembly().GetName().Version;

         // Awaited, so the builder is only complete after the networking module has been created.
         builder.RegisterModule(await NetworkingModule.GetInstance(
            appSetting.InstallationGuid,
            sessionId,
            "EXPRESS",
            version,
            "DORLEREN_EXPRESS",
            "EXPRESS_PC",
            loggerFactory,
            countryCode: Overrides.DataCenterCountryCode));

         // Runs after Overrides.DataCenterCountryCode has already been read for the networking
         // module above.
         Overrides.DeleteOldDatacenterConfigFile();

         builder.RegisterType<WindowsDriveFormatter>().As<IDriveFormatter>();
         builder.RegisterType<RealFileSystem>().As<IFileSystem>();

         // Every OperationBase subclass in that assembly is registered as itself, with a new
         // instance on each resolve.
         builder.RegisterAssemblyTypes(typeof(OperationBase).Assembly).AssignableTo<OperationBase>();

         // Both interfaces resolve to the same DeviceService object.
         builder.RegisterType<DeviceService>().As<IDeviceService>().As<IAntDeviceService>().SingleInstance();
         builder.RegisterType<global::Services.SubscriptionService>().As<global::Services.ISubscriptionService>().SingleInstance();
         builder.RegisterType<PendingItem>().SingleInstance();
         builder.RegisterType<ActiveItem>().AsSelf().AsImplementedInterfaces().SingleInstance();
         // These are not single instances: each resolve reads the ActiveItem's current Device or
         // Account, so consumers get whichever one is active at that moment.
         builder.Register(c => c.Resolve<ActiveItem>().Device).As<IClientDevice>();
         builder.Register(c => c.Resolve<ActiveItem>().Account).As<IAccount>();

         builder.RegisterType<OperationEstimationCalculator>().As<IOperationEstimationCalculator>().SingleInstance();
         builder.RegisterType<InternetManager>().SingleInstance();

         // The TypedParameter supplies this fixed string to every string parameter of the
         // repository's constructor.
         builder.RegisterType<DeviceRepository>().As<IDeviceRepository>().WithParameter(new TypedParameter(typeof(string), "Dorleren.Omt.Express.DeviceList")).SingleInstance();

         builder.RegisterType<EulaServiceAgent>().As<IEulaServiceAgent>().SingleInstance();
         builder.RegisterType<WebInstallHelper>();

         // As IStartable, it is created and started when the container is built, and the same
         // instance also serves INotificationManager.
         builder.RegisterType<NotificationManager>().As<IStartable>().As<INotificationManager>().SingleInstance();

         builder.RegisterType<SerializationHelper>().As<ISerializationHelper>().SingleInstance();
         builder.RegisterType<NicknameUtil>().SingleInstance();

         // A type is registered as itself when it derives from ViewModelBase or its name ends in
         // "ViewModel", so view models with other base classes are included as well.
         builder.RegisterTypes(uiTypes)
            .Where(t => t.IsSubclassOf(typeof(ViewModelBase)) || t.Name.EndsWith("ViewModel"));
         // Completables are registered under every interface they implement.
         builder.RegisterTypes(uiTypes)
            .Where(t => t.IsAssignableTo<ICompletable>())
            .AsImplementedInterfaces();
         
         // Each pod is keyed by its own Type and also registered as IPrimaryPod, so it can be
         // resolved by its type key or as one of all primary pods.
         builder.RegisterTypes(uiTypes)
            .Where(i => typeof(IPrimaryPod).IsAssignableFrom(i))
            .Keyed<IPrimaryPod>(i => i)
            .As<IPrimaryPod>();

         builder.RegisterTypes(uiTypes)
            .Where(i => typeof(ISecondaryPod).IsAssignableFrom(i))
            .Keyed<ISecondaryPod>(i => i)
            .As<ISecondaryPod>();

         // These single-instance registrations come after the scan, so if the scan also registered
         // any of these types, this later registration becomes the default.
         builder.RegisterType<DeviceHubViewModel>().SingleInstance();
         builder.RegisterType<NavigationBarViewModel>().SingleInstance();
         builder.RegisterType<NotificationViewModel>().SingleInstance();

         // Management tabs are looked up by their ManageTabs value, one view model per key.
         builder.RegisterType<UtilitiesTabViewModel>().Keyed<IManagementTab>(ManageTabs.Utilities);
         builder.RegisterType<GeneralInfoTabViewModel>().Keyed<IManagementTab>(ManageTabs.Info);
         builder.RegisterType<ManualsTabViewModel>().Keyed<IManagementTab>(ManageTabs.Manuals);
         builder.RegisterType<MarineDevicesTabViewModel>().Keyed<IManagementTab>(ManageTabs.MarineDevices);
         builder.RegisterType<MarineUtilitiesTabViewModel>().Keyed<IManagementTab>(ManageTabs.MarineUtilities);
         builder.RegisterType<MarineManualsTabViewModel>().Keyed<IManagementTab>(ManageTabs.MarineManuals);

         builder.RegisterType<PrivacyTabViewModel>().Keyed<IManagementTab>(ManageTabs.Privacy);

         builder.RegisterType<MarineDeviceViewProvider>();
         builder.RegisterType<StandardDeviceViewProvider>();
         builder.RegisterType<UnsupportedDeviceViewProvider>();
         builder.RegisterType<MarineCardViewProvider>();
         builder.RegisterType<AntDeviceViewProvider>();
         builder.RegisterType<DlcCompatibleDeviceViewProvider>();
         builder.RegisterType<AoemDeviceViewProvider>();

         // be sure to use the messenger provided by ViewModelLocator for MVVM Light NuGet package.
         builder.Register<IMessenger>(c => Messenger.Default).SingleInstance();

         builder.RegisterType<FileUtil>().AsImplementedInterfaces().SingleInstance();
         builder.RegisterType<ProxyHelper>().As<IProxyHelper>().SingleInstance();

         // ApplicationSettingsBase resolves to the shared Settings.Default object.
         builder.Register(x => Settings.Default).As<ApplicationSettingsBase>();

         builder.RegisterType<LinkProcess>().AsImplementedInterfaces();
         builder.RegisterType<IqInstallHelper>().AsImplementedInterfaces();
         builder.RegisterType<ErrorDialogHelper>().AsImplementedInterfaces();
         builder.RegisterType<SoundPlayer>().AsImplementedInterfaces();
         builder.RegisterType<ClientSyncHelper>().AsImplementedInterfaces();
         builder.RegisterType<SyncNotificationHelper>().SingleInstance();
         builder.RegisterType<InstallLauncher>().AsImplementedInterfaces().SingleInstance();
         builder.RegisterType<WhiteLabelCheckoutWizardViewModel>().AsImplementedInterfaces();
         builder.RegisterType<UpdateChecker>().AsImplementedInterfaces().SingleInstance();

         builder.RegisterModule<DetectionModule>();
         builder.RegisterModule<AddVesselModule>();
         builder.RegisterModule<UpdateWizardModule>();
         builder.RegisterModule<MarineModule>();
         builder.RegisterModule<DlcInstallModule>();

         // Each checkout step is looked up by its string key, and each key maps to one step view
         // model.
         builder.RegisterType<AlreadyPurchasedViewModel>().Keyed<IModalCompletable<WhiteLabelCheckoutConfig>>("WhiteLabelCheckoutStepUnassociatedPurchases");
         builder.RegisterType<CheckOutViewModel>().Keyed<IModalCompletable<WhiteLabelCheckoutConfig>>("WhiteLabelCheckoutStepCheckOut");
         builder.RegisterType<ConfirmationViewModel>().Keyed<IModalCompletable<WhiteLabelCheckoutConfig>>("WhiteLabelCheckoutStepReceipt");
         builder.RegisterType<OrderCanceledViewModel>().Keyed<IModalCompletable<WhiteLabelCheckoutConfig>>("WhiteLabelCheckoutStepCanceled");
         builder.RegisterType<DeviceCommunicationHelper>();
         builder.RegisterType<WavHelper>().SingleInstance();

         builder.RegisterType<SubscriptionHandler>().AsImplementedInterfaces().SingleInstance();

         builder.RegisterType<ImageManager>();
         builder.RegisterType<ConsentManager>().AsImplementedInterfaces();

         // As IStartable, it is created and started when the container is built, and AsSelf lets
         // the same instance be resolved directly.
         builder.RegisterType<UpdatableSdCardRepo>().AsSelf().SingleInstance().As<IStartable>();
         builder.RegisterType<UpdatableSdCardLinkPodViewModel>();

         builder.RegisterType<VelopackUpdateManager>().SingleInstance();
         //allows MD to resolve
         builder.RegisterInstance(telemetry).AsImplementedInterfaces();

         return builder;
      }
   }
}
