/*
 * View model for the final step of an SD card map update, which runs the update and shows its
 * progress. The constructor starts loading right away. Loading builds the operation from the
 * device and update response, exposes a progress bar that reads the operation's progress, and then
 * runs the operation. Back navigation is turned off while it is shown.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Operation;
using Dorleren.Omt.Express.UI.Navigation;
using DeviceManagement;
using GalaSoft.MvvmLight;
using Networking.Omt.Dto.SdCardUpdateService;
using Operations.SdCard;
using System;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Notification;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public class UpdatableSdOperationProgressViewModel : ViewModelBase, INavigateAware
    {
        private readonly IDevice _device;
        private readonly SdCardUpdateResponse _sdCardUpdateResponse;
        private readonly INavigationService _navigationService;
        private readonly INotificationManager _notificationManager;
        private readonly UpdatableSdCardOperation.Factory _operationFactory;
        private OperationProgressBarViewModel _operationProgress;

        public UpdatableSdOperationProgressViewModel(
            IDevice device,
            SdCardUpdateResponse sdCardUpdateResponse,
            INavigationService navigationService,
            INotificationManager notificationManager,
            UpdatableSdCardOperation.Factory operationFactory)
        {
            _device = device;
            _sdCardUpdateResponse = sdCardUpdateResponse;
            _navigationService = navigationService;
            _notificationManager = notificationManager;
            _operationFactory = operationFactory;

            // Not awaited, so the constructor returns while the operation is still running.
            LoadAsync();
        }

        /// <summary>
        /// Shows this page as step 2 of 2 under the map updates header.
        /// </summary>
        public string StepTitle => string.Format(Resources.StepTitleFormat, 2, 2, Resources.MapUpdatesHeader);

        public OperationProgressBarViewModel OperationProgress
        {
            get => _operationProgress;
            // Set raises PropertyChanged, so the view picks up the progress bar once LoadAsync
            // assigns it.
            private set => Set(ref _operationProgress, value);
        }

        private async Task LoadAsync()
        {
            var operation = _operationFactory(_device, _sdCardUpdateResponse);
            // The progress bar is assigned before RunAsync, so progress can be shown from the
            // start of the run.
            OperationProgress = new OperationProgressBarViewModel(operation.GetProgress);
            await operation.RunAsync();
        }

        #region INavigateAware

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        /// <summary>
        /// Both back routes are turned off, so the page cannot be left by back navigation while the
        /// update runs.
        /// </summary>
        public bool CanGoBack => false;
        public bool CanGoBackToRoot => false;

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Autofac factory that takes the device and update response from the notes page and
        /// returns an Owned instance whose lifetime the caller controls.
        /// </summary>
        public delegate Owned<UpdatableSdOperationProgressViewModel> Factory(
            IDevice device,
            SdCardUpdateResponse sdCardUpdateResponse);
    }
}
