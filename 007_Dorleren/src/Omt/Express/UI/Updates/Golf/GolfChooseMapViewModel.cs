/*
 * Lets the user pick which golf course map updates to keep when the device is short of space, and
 * then ends this step with an UpdateData that lists the selected and rejected maps. The
 * constructor builds one tab for each map update in the config. It then works out the expected
 * free space. With a software update token it takes this from the config totals. Otherwise it
 * blocks on a golf preparation result from the operation service. It also posts a warning banner
 * and flags a pending user action on the taskbar. Each check toggle runs OnItemChecked, which
 * recomputes which unchecked tabs still fit and whether forward is allowed. Forward saves the
 * rejected part numbers on the device and then completes or fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.Map.Golf;
using Dorleren.Omt.Service.Update.Map;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using NLog;

namespace Dorleren.Omt.Express.UI.Updates.Golf
{
    public class GolfChooseMapViewModel : Completable<UpdateData>, INotificationConsumer, INavigateAware
    {
        /// <summary>
        /// The same key tags the banner posted in the constructor and builds this consumer's
        /// notification filter, so the banner matches the filter.
        /// </summary>
        private const string InterrogatorNotifications = "Dorleren.Omt.Express.UI.Updates.Map.Golf.GolfChooseMapNotifications";
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly AsyncCommand m_forwardCommand;

        private readonly ICommand m_cancelCommand;

        private readonly RelayCommand<GolfChooseMapTab> m_checkedCommand;

        private readonly List<GolfChooseMapTab> m_tabs;

        private GolfChooseMapTab m_selectedTab;
        private readonly long m_expectedFreeSpace;
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly bool m_deleteForSoftware;
        private readonly OperationToken m_softwareToken;
        private readonly long m_requiredSpace;

        public ICommand ForwardCommand
        {
            get { return m_forwardCommand; }
        }

        public ICommand CancelCommand
        {
            get { return m_cancelCommand; }
        }

        public ICommand CheckedCommand
        {
            get { return m_checkedCommand; }
        }

        public IEnumerable<NotificationFilter> NotificationFilters
        {
            get
            {
                return new[]
                           {
                               NotificationFilter.CreateFilter(
                                   InterrogatorNotifications)
                           };
            }
        }

        public string HeaderText
        {
            get
            {
                if (m_deleteForSoftware)
                    return Resources.ChooseGolfCourseMessageSoftware;
                return Resources.ChooseGolfCourseMessageMaps;
            }
        }

        public bool CanGoBack
        {
            get { return false; }
        }

        public bool CanGoBackToRoot
        {
            get { return true; }
        }

        public IEnumerable<GolfChooseMapTab> Tabs
        {
            get { return m_tabs; }
        }

        public GolfChooseMapTab SelectedTab
        {
            get { return m_selectedTab; }
            set { Set(() => SelectedTab, ref m_selectedTab, value); }
        }

        /// <summary>
        /// Handlers added here are dropped, and this class never raises the event.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { }
            remove { }
        }

        public GolfChooseMapViewModel(IClientDevice device, UpdateConfig config, IOperationService operationService, INotificationManager notificationManager, IDeviceRepository deviceRepo, ITaskBarInfo taskBarInfo)
        {
            if(device == null)
                throw new ArgumentNullException("device");
            if(config == null)
                throw new ArgumentNullException("config");
            if(notificationManager == null)
                throw new ArgumentNullException("notificationManager");
            if(deviceRepo == null)
                throw new ArgumentNullException("deviceRepo");
            // Only config.Updates is checked here; a null config.Tokens would fail later in the
            // Any call.
            if(config.Updates == null)
                throw new ArgumentException("config must have updates");
            if(taskBarInfo == null)
                throw new ArgumentNullException("taskBarInfo");

            m_device = device;
            m_deviceRepo = deviceRepo;

            m_forwardCommand = new AsyncCommand(OnForwardAsync);
            m_cancelCommand = new RelayCommand(OnAborted);

            m_checkedCommand = new RelayCommand<GolfChooseMapTab>(OnItemChecked);

            // Only IDeviceMapUpdate entries become tabs and others are ignored. With none,
            // SelectedTab stays null.
            m_tabs = config.Updates.OfType<IDeviceMapUpdate>().Select(x =>
                {
                    var tabUpdate = new GolfChooseMapTab(x);
                    return tabUpdate;
                }).ToList();
            SelectedTab = m_tabs.FirstOrDefault();

            var softwareToken = config.Tokens.Any(x => x.Type == OperationType.SoftwareUpdate);
            string notificationText;
            if (softwareToken)
            {
                // In software mode the existing map content counts as space that deleting maps can
                // free, so its estimated size is added to the expected free space. The update's
                // required space is then held back in OnItemChecked.
                m_expectedFreeSpace = config.TotalExpectedFreeSpace + config.Updates.OfType<IDeviceMapUpdate>().Sum(x => x.EstimatedSizeOfExistingContent);
                m_requiredSpace = config.TotalRequiredSpace;
                m_deleteForSoftware = true;

                notificationText = Resources.NeedHelpNotification;
                
                m_softwareToken = config.Tokens.FirstOrDefault(x => x.Type == OperationType.SoftwareUpdate);
            }
            else
            {
                // First throws if no PrepareGolf token exists, and .Result blocks the constructor
                // until the call ends. m_requiredSpace stays 0 in this branch.
                var preparationRequest = new OperationRequest {Token = config.Tokens.First(x => x.Type == OperationType.PrepareGolf) };
                var result = operationService.GetGolfPreparationResultAsync(preparationRequest).Result;
                m_expectedFreeSpace = result.ExpectedFreeSpace;

                notificationText = Resources.ChooseGolfCourseNotification;
            }

            var mapsSelectionNotification = NotificationBanner.CreateNotification(NotificationType.WorkStatus, NotificationDisplayType.Warning, notificationText, InterrogatorNotifications);
            notificationManager.AddNotification(mapsSelectionNotification);
            taskBarInfo.ShowPendingUserAction();

            // Run once so that the enabled states and the forward command match the tabs' initial
            // check states.
            OnItemChecked(SelectedTab);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        private void OnItemChecked(GolfChooseMapTab obj)
        {
            SelectedTab = obj;

            // Checked sizes plus required space are taken from the expected free space. For
            // example, with 1000 free, 200 required and 300 checked, 500 remains. An unchecked 400
            // tab is enabled, but a 500 tab is not, because the test is strict less-than.
            var sizeToDelete = m_tabs.Where(x => x.IsChecked).Sum(x => x.Size) + m_requiredSpace;
            var availableFreeSpace = m_expectedFreeSpace - sizeToDelete;
            // Checked tabs are skipped, so they keep whatever enabled state they had and are not
            // disabled by this pass.
            foreach (var tab in m_tabs.Where(tab => !tab.IsChecked))
            {
                tab.IsEnabled = tab.Size < availableFreeSpace;
            }

            // Forward is possible only while at least one map is checked.
            m_forwardCommand.ExecutionEnabled = m_tabs.Any(x => x.IsChecked);
        }

        private async Task OnForwardAsync(CancellationToken cancellationToken)
        {
            var selectedMaps = m_tabs.Where(x => x.IsChecked).Select(x => x.Update).ToList();
            var rejectedMaps = m_tabs.Where(x => !x.IsChecked).Select(x => x.Update).ToList();
            var data = new UpdateData { SelectedGolfMaps = selectedMaps, RejectedGolfMaps = rejectedMaps };
            // Each rejected map contributes the part number of its first content item. Maps with
            // no content or a null part number are left out of the list.
            m_device.Settings.RejectedMaps = data.RejectedGolfMaps.Select(x => x.Content?.FirstOrDefault()?.PartNumber).Where(i => i != null).ToList();

            try
            {
                await m_deviceRepo.UpdateDeviceAsync(m_device);
                Logger.Info($"Rejected Maps Set: {string.Join(", ", m_device.Settings.RejectedMaps)}");
            }
            catch(Exception e)
            {
                // On a failed save the step fails and returns, so OnCompleted is not reached and
                // no token is attached.
                Logger.Error(e, "Failed saving rejected maps");
                OnFailed(e);
                return;
            }
            
            // This is null unless the config held a software update token, because it is only set
            // in that branch of the constructor.
            data.OperationToken = m_softwareToken;
            OnCompleted(data);
        }
    }
}
