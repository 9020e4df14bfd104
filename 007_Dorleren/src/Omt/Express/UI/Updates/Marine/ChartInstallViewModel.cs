/*
 * Drives the downloading step of a chart install. On construction it posts an info banner,
 * subscribes to operation status messages and starts a request to the marine service for the
 * install result without waiting for it. Status messages whose token Id matches this step's
 * operation token feed the progress aggregator that the view shows. When the request ends, the
 * step is reported as completed, canceled or failed through the Completable base. A returned
 * response is then shown as a modal listing the unlocked display devices. Dispose unsubscribes the
 * status handler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight.Ioc;
using Dorleren.Omt.Express.Progress;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Faults;
using Dorleren.Omt.Service.Marine;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Express.UI.Operation;
using NLog;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class ChartInstallViewModel : Completable, IUpdateProgressViewModel, IDisposable, INotificationConsumer
    {
        private readonly IMarineService m_marineService;
        private readonly IOperationEstimationCalculator m_calculator;
        private readonly INavigationService m_navService;
        private readonly ISubService m_subService;
        private readonly Owned<ItemsViewModel.Factory> m_itemsModalFactory;
        private readonly OperationToken m_opToken;
        private readonly ImageManager m_imageManager;

        private int m_stepNumber;
        private int m_totalSteps;

        /// <summary>
        /// Example: StepNumber 2 and TotalSteps 2 fill the step-title format with 2, 2 and the
        /// downloading text; a zero in either gives just the downloading text.
        /// </summary>
        public string Title => StepNumber > 0 && TotalSteps > 0 ? string.Format(Resources.StepTitleFormat, StepNumber, TotalSteps, Resources.Downloading) : Resources.Downloading;
        public int StepNumber
        {
            get => m_stepNumber;
            set
            {
                Set(() => StepNumber, ref m_stepNumber, value); 
                // Title is computed from both step fields, so each setter also raises its change
                // notification; without it a bound title would keep showing the old step.
                RaisePropertyChanged(() => Title);
            }
        }

        public int TotalSteps
        {
            get => m_totalSteps;
            set
            {
                Set(() => TotalSteps, ref m_totalSteps, value);
                RaisePropertyChanged(() => Title);
            }
        }

        #region IUpdateProgressViewModel
        public IProgressAggregator Progress { get; }
        #endregion
        #region INotificationConsumer
        public IEnumerable<NotificationFilter> NotificationFilters { get; }
        #endregion
        public ChartInstallViewModel(OperationToken opToken,
            IMarineService marineService, 
            IOperationEstimationCalculator calculator,
            ISubService subService, 
            INotificationManager notifManager,
            INavigationService navService,
            Owned<ItemsViewModel.Factory> itemsModalFactory,
            ImageManager imageManager)
        {
            // notifManager is only used inside the constructor to post the banner, so it is
            // checked here but never stored.
            if (notifManager == null)
                throw new ArgumentNullException(nameof(notifManager));

            m_marineService = marineService ?? throw new ArgumentNullException(nameof(marineService));
            m_calculator = calculator ?? throw new ArgumentNullException(nameof(calculator));
            m_subService = subService ?? throw new ArgumentNullException(nameof(subService));
            // opToken is stored without a null check; it is sent with the service request and its
            // Id is compared with every incoming status message.
            m_opToken = opToken;
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_itemsModalFactory = itemsModalFactory ?? throw new ArgumentNullException(nameof(itemsModalFactory));
            m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));

            Progress = new StandardProgressAggregator(calculator, null, false);

            // NOTE: This notification banner must include the type of this vm so that we can filter it out correctly.  This prevents this notification from
            // appearing on the screen that shows to users when the chart install arrives.
            var filterTag = GetType().FullName;
            var notif = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Info, Resources.ChartDownloadDontRemoveCard, filterTag);
            notifManager.AddNotification(notif);

            // NotifFilters also use the VM type name because that is what we need to subscribe to for progress.
            NotificationFilters = new[] { NotificationFilter.CreateFilter(filterTag) };

            // Subscribing before the request starts lets status messages raised while it runs
            // reach the progress aggregator.
            m_subService.SubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
            // Not awaited, so the constructor returns while the request is still running. Because
            // CancellationToken.None is passed, the cancel filter in RunAsync matches only a
            // cancellation exception whose own token is also None.
            RunAsync(CancellationToken.None);
        }

        public void Dispose()
        {
            m_subService.UnsubscribeAsync<OperationStatusMessage>(OnOperationStatusMessageAsync);
        }

        private async Task RunAsync(CancellationToken token)
        {
            var request = new OperationRequest {Token = m_opToken};
            ChartInstallResponse response = null;
            try
            {
                response = await m_marineService.GetChartInstallResponseAsync(request);
                // The step is marked completed before the results modal below is shown.
                OnCompleted();
            }
            catch (OperationCanceledException o) when (o.CancellationToken == token)
            {
                // Reached only when the exception's token equals the one passed in; any other
                // cancellation exception falls through to the general catch and is reported as a
                // failure.
                OnCanceled();
            }
            catch (Exception e) // error calling service.
            {
                OnFailed(e);
            }

            // response stays null after a cancel or failure, and also if the service returns null,
            // so the modal appears only for a returned response.
            if (response != null)
            {
                // Show results to the user.
                var chartedDisplayDevices = DisplayDeviceGroupViewModel.CreateModelsFromDevices(response.UnlockedDevices, m_imageManager);
                string chartDetails = null;
                // Without a product name the details text stays null instead of being formatted
                // with a blank name.
                if (!string.IsNullOrWhiteSpace(response.ProductName))
                {
                    chartDetails = string.Format(Resources.ProductUnlockedToDevices, response.ProductName);
                }
                var vm = m_itemsModalFactory.Value(chartedDisplayDevices, Resources.DownloadComplete, chartDetails, null);
                m_navService.ShowModal(vm, true, ModalType.Generic);
            }
        }

        private async Task OnOperationStatusMessageAsync(OperationStatusMessage message)
        {
            // The subscription delivers status for every operation; only messages whose token Id
            // matches this step's token move its progress.
            if (message.OperationStatus.Token.Id == m_opToken.Id)
            {
                await Progress.UpdateProgressAsync(message.OperationStatus);
            }
        }
    }
}
