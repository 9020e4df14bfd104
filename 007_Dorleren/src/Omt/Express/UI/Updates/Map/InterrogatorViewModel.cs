/*
 * Presents the choice of where an update installs, and completes with the option the user picks.
 * The constructor validates its inputs, takes the first SD-card, internal-device and region-card
 * entries from the config's prerequisites, creates one relay command per option plus cancel, and
 * marks a pending user action on the task bar. The Has flags and SD size limits let the view show
 * only the options the config contains. Choosing an option completes with update data that carries
 * that prerequisite and the full prerequisite list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation.Map;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    public class InterrogatorViewModel : Completable<UpdateData>, INotificationConsumer, INavigateAware
    {
        private readonly ICommand m_sdCommand;
        private readonly ICommand m_deviceCommand;
        private readonly ICommand m_regionCommand;
        private readonly ICommand m_cancelCommand;
        private readonly IClientDevice m_device;
        private readonly UpdateConfig m_config;
        private readonly bool m_isWebInstall;
        /// <summary>
        /// Either of these types counts as the SD-card option, and whichever such entry appears
        /// first in the config wins.
        /// </summary>
        private readonly List<PrerequisiteType> m_sdPrereqs = new List<PrerequisiteType> { PrerequisiteType.ConfirmSd, PrerequisiteType.InsertSd };
        private readonly Prerequisite m_sdPrereq;
        private readonly Prerequisite m_devicePrereq;
        private readonly Prerequisite m_regionPrereq;
        private readonly IEnumerable<Prerequisite> m_prereqs;

        public IEnumerable<NotificationFilter> NotificationFilters { get { return new[] { NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.Updates.UpdateWizardViewModel.InterrogatorNotifications") }; } }
        public IClientDevice Device { get { return m_device; } }
        public ICommand SdCommand { get { return m_sdCommand; } }
        public ICommand DeviceCommand { get { return m_deviceCommand; } }
        public ICommand RegionCommand { get { return m_regionCommand; } }
        public ICommand CancelCommand { get { return m_cancelCommand; } }
        /// <summary>
        /// False when the config's prerequisite list is empty, meaning there is no option to offer.
        /// </summary>
        public bool HasOptions { get { return m_prereqs.Any(); } }
        public bool HasSdPrerequisite { get { return m_sdPrereq != null; } }
        public bool HasDevicePrerequisite { get { return m_devicePrereq != null; } }
        public bool HasRegionPrerequisite { get { return m_regionPrereq != null; } }
        /// <summary>
        /// Step numbers display one-based: CurrentStepGroup 0 with TotalStepGroups 3 formats as
        /// step 1 of 3. Non-web installs get a null title.
        /// </summary>
        public string Title => m_isWebInstall ? string.Format(Resources.StepTitleFormat, m_config.CurrentStepGroup + 1, m_config.TotalStepGroups, Resources.PreparingDevice) : null;
        public string Message => m_isWebInstall ? Resources.WhereToInstallContent : Resources.InterrogatorHeader;
        public string SdHeader => m_isWebInstall ? Resources.InterrogatorMemoryCardHeader : Resources.InterrogatorSDHeader;
        /// <summary>
        /// Takes the larger of the device minimum and the SD prerequisite's size, for example a
        /// minimum of 4000 and a prerequisite size of 8000 gives 8000. Without an SD prerequisite,
        /// only the device minimum applies.
        /// </summary>
        public long MinimumSdSize => m_sdPrereq != null ? Math.Max(m_device.Device.SdCardInfo.MinSize, m_sdPrereq.Size) : m_device.Device.SdCardInfo.MinSize;
        public long MaximumSdSize => m_device.Device.SdCardInfo.MaxSize;
        public string SdCardType => m_device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.MicroSd
            ? Resources.AMicroSDCard
            : Resources.AnSDCard;
        /// <summary>
        /// Only a MicroSd expansion type gets the micro card icon, and any other type falls back to
        /// the full-size SD icon.
        /// </summary>
        public string SdCardImagePath => $"/Resources/Graphics/{(m_device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.MicroSd ? "Express_Icon_Micro_SD_Card.png" : "Express_Icon_SD_Card.png")}";
        public string CancelMessage => m_isWebInstall ? Resources.Cancel : Resources.CancelUpdate;
        /// <summary>
        /// Stepping back is disabled here, but returning to the root stays allowed.
        /// </summary>
        public bool CanGoBack => false;
        public bool CanGoBackToRoot => true;
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add { } // This is never used.
            remove { } // This is never used.
        }

        public InterrogatorViewModel(IClientDevice device, ITaskBarInfo taskBarInfo, UpdateConfig config)
        {
            if (device == null) throw new ArgumentNullException(nameof(device));
            if (taskBarInfo == null) throw new ArgumentNullException(nameof(taskBarInfo));
            if (config == null) throw new ArgumentNullException(nameof(config));
            // A missing prerequisite list is rejected up front because the lookups below enumerate
            // it.
            if (config.Prerequisites == null) throw new ArgumentException(nameof(config)); 

            m_device = device;
            m_config = config;
            m_isWebInstall = config.IsWebInstall;
            // FirstOrDefault leaves each option field null when no matching entry exists, and the
            // Has flags report exactly that.
            m_sdPrereq = config.Prerequisites.FirstOrDefault(x => m_sdPrereqs.Contains(x.PrerequisiteType));
            m_devicePrereq = config.Prerequisites.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.ConfirmInternal);
            m_regionPrereq = config.Prerequisites.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.CotRegionCard);
            m_prereqs = config.Prerequisites;
            m_sdCommand = new RelayCommand(SdOptionSelected);
            m_deviceCommand = new RelayCommand(DeviceOptionSelected);
            m_regionCommand = new RelayCommand(RegionOptionSelected);
            // Cancel goes to the abort path instead of completing with data.
            m_cancelCommand = new RelayCommand(OnAborted);

            // This task bar call is a side effect of construction, so it happens as soon as the
            // view model is created.
            taskBarInfo.ShowPendingUserAction();
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            // Leaving this view is never blocked, in any direction.
            return true;
        }

        private void SdOptionSelected()
        {
            // SelectedPrerequisite is null here if the config had no SD-type entry. The whole list
            // travels with the choice.
            var data = new UpdateData
            {
                SelectedPrerequisite = m_sdPrereq,
                Prerequisites = m_prereqs,
            };

            OnCompleted(data);
        }

        private void DeviceOptionSelected()
        {
            // Same shape as the SD choice, but carries the internal-device prerequisite, which may
            // also be null.
            var data = new UpdateData
            {
                SelectedPrerequisite = m_devicePrereq,
                Prerequisites = m_prereqs
            };

            OnCompleted(data);
        }

        private void RegionOptionSelected()
        {
            // Carries the region-card prerequisite, which stays null when the config lists none.
            var data = new UpdateData
            {
                SelectedPrerequisite = m_regionPrereq,
                Prerequisites = m_prereqs
            };

            OnCompleted(data);
        }
    }
}
