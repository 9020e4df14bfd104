/*
 * Runs a map update while showing its progress. The constructor starts a half-second dispatcher
 * timer that polls progress into a bindable property. When navigation arrives, the view model
 * builds the operation from the stored updates and release, awaits it, returns to the dashboard
 * and posts a success or error notification tagged with the device id. Until the operation exists,
 * the timer publishes an empty progress object. Dispose stops the timer and unhooks its handler.
 */
using System;
using System.Threading.Tasks;
using DeviceXmlUtil;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;
using Operations;
using Operations.Map.Gemini;

namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    public class GeminiProgressViewModel : ViewModelBase, IDisposable, INavigationListener
    {
        /// <summary>
        /// Formatted once with the values 2 and 2 and the map-updates header, so every instance
        /// shows the same title.
        /// </summary>
        public string StepTitle { get; } = string.Format(Resources.StepTitleFormat, 2, 2, Resources.MapUpdatesHeader);
        /// <summary>
        /// Callers pass only the per-run updates and release. The remaining constructor parameters
        /// must be supplied by whatever resolves the delegate.
        /// </summary>
        public delegate GeminiProgressViewModel Factory(GetUpdatesResponse updates, Release release);
        private readonly System.Windows.Threading.DispatcherTimer _progressTimer;
        private readonly INavigationService _navigationService;
        private readonly INotificationManager _notificationManager;
        private readonly XmlDevice _xmlDevice;
        private readonly GeminiMapUpdateOperation.Factory _opFactory;
        private readonly GetUpdatesResponse _updates;
        private readonly Release _release;
        private OperationProgress _progress;
        /// <summary>
        /// Null until OnNavigatedToAsync creates it, and the timer tick may read it before then.
        /// </summary>
        private GeminiMapUpdateOperation _operation;

        public GeminiProgressViewModel(INavigationService navigationService, INotificationManager notificationManager, XmlDevice xmlDevice, 
            GeminiMapUpdateOperation.Factory opFactory,
            GetUpdatesResponse updates, Release release)
        {
            _navigationService = navigationService;
            _notificationManager = notificationManager;
            _xmlDevice = xmlDevice;
            _opFactory = opFactory;
            _updates = updates;
            _release = release;


            // The timer starts before navigation creates the operation, so early ticks must
            // tolerate a missing operation.
            _progressTimer = new System.Windows.Threading.DispatcherTimer();
            _progressTimer.Tick += OnProgressTimerTick;
            _progressTimer.Interval = TimeSpan.FromMilliseconds(500);
            _progressTimer.Start();
        }

        public OperationProgress Progress
        {
            get => _progress;
            // Set raises the change notification that bound views rely on to redraw the progress.
            private set => Set(ref _progress, value);
        }

        public void Dispose()
        {
            // Both steps are needed: stopping ends the ticks, and unhooking drops the handler
            // reference back to this view model.
            _progressTimer.Stop();
            _progressTimer.Tick -= OnProgressTimerTick;
        }

        public async Task OnNavigatedToAsync(NavigationDirection direction)
        {
            // A fresh operation is built on each navigation to this view, from the arguments
            // captured at construction.
            _operation = _opFactory(_updates, _release);
            await _operation.RunAsync();

            // Navigation back to the dashboard happens whatever the outcome, before the
            // notification is posted.
            _navigationService.GoBackToDashboard();

            // Any status other than Succeeded is reported to the user as a failed install.
            if (_operation.Status == OperationStatus.Succeeded)
            {
                _notificationManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                                                                                                NotificationDisplayType.Success,
                                                                                            Resources.UpdatesComplete,
                                                                                            _xmlDevice.Id.ToString()));
            }
            else
            {
                _notificationManager.AddNotification(NotificationBanner.CreateNotification(NotificationType.WorkStatus,
                                                                                                NotificationDisplayType.Error,
                                                                                                    Resources.InstallFailed,
                                                                                                    _xmlDevice.Id.ToString()));
            }
        }

        private void OnProgressTimerTick(object sender, EventArgs e)
        {
            // The all-null fallback keeps Progress non-null for bindings until the operation
            // exists.
            Progress = _operation?.GetProgress() ?? new OperationProgress(null, null, null, null);
        }
    }

}
