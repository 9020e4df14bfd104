/*
 * Dialog that asks the user how to register a new activity-tracking device next to an existing
 * one. Whether the dialog is hybrid depends only on whether the offered overrides include
 * AddAsInactive. That choice fixes the header, body and more-info texts once in the constructor.
 * Continue returns AddAsInactive only for a hybrid dialog with the current-device option chosen,
 * and AddAsActive in every other case. Cancel ends the dialog through CancelDialog without setting
 * a result.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;
using NLog;
using System;
using System.Linq;
using Logger = NLog.Logger;
using Networking.Connect.Dto.DeviceService;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public class WellnessDeviceSelectionViewModel : DialogViewModelBase<RegistrationOverrideOptions>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Starts true, so continuing without touching the options gives AddAsActive.
        /// </summary>
        private bool m_isNewDeviceSelected = true;
        private readonly RegistrationOverrideOptions[] m_overrides;
        private readonly IClientDevice m_newDevice;
        private readonly string m_oldDeviceModel;

        private readonly string m_headerText;
        private readonly string m_bodyText;
        private readonly string m_moreInfoText;

        public RelayCommand CancelRegistrationCommand { get; private set; }

        public RelayCommand ContinueRegistrationCommand { get; private set; }

        public bool IsHybrid
        {
            // Computed on every read from the override array; the constructor reads it after
            // storing the array.
            get { return m_overrides.Contains(RegistrationOverrideOptions.AddAsInactive); }
        }

        public bool IsNewDeviceSelected
        {
            get { return m_isNewDeviceSelected; }
            set
            {
                m_isNewDeviceSelected = value;
                RaisePropertyChanged(() => IsNewDeviceSelected);
            }
        }

        public string HeaderText
        {
            get { return m_headerText; }
        }

        public string BodyText
        {
            // The stored format receives the new device model as {0} and the old device model as
            // {1}.
            get { return String.Format(m_bodyText, m_newDevice.Model, m_oldDeviceModel); }
        }

        public string MoreInfoText
        {
            get { return m_moreInfoText; }
        }

        public string NewDeviceRadioText
        {
            get { return String.Format(Resources.ActivityTrackerRadioFormatNew, m_newDevice.Model); }
        }

        public string OldDeviceRadioText
        {
            get { return String.Format(Resources.ActivityTrackerRadioFormatCurrent, m_oldDeviceModel); }
        }

        public WellnessDeviceSelectionViewModel(RegistrationOverrideOptions[] overrides, IClientDevice newDevice, string oldDeviceModel)
        {
            if (newDevice == null)
            {
                throw new ArgumentNullException("newDevice");
            }

            this.m_overrides = overrides;
            this.m_newDevice = newDevice;
            this.m_oldDeviceModel = oldDeviceModel;

            // The arrays are fixed after construction, so texts chosen here never need refreshing.
            this.m_headerText = IsHybrid ? Resources.ActivityTrackingHybridHeader : Resources.ActivityTrackingHeader;
            this.m_bodyText = IsHybrid ? Resources.ActivityTrackingHybridBody : Resources.ActivityTrackingBody;
            this.m_moreInfoText = IsHybrid ? Resources.ActivityTrackingHybridMoreInfo : Resources.ActivityTrackingMoreInfo;

            CancelRegistrationCommand = new RelayCommand(CancelRegistration);
            ContinueRegistrationCommand = new RelayCommand(ContinueRegistration);
        }

        void ContinueRegistration()
        {
            // For a non-hybrid dialog the radio selection is ignored and the result is always
            // active.
            if (IsHybrid && !IsNewDeviceSelected)
            {
                Logger.Info("Inactive wellness override selected by user");
                Result = RegistrationOverrideOptions.AddAsInactive;
            }
            else
            {
                Logger.Info("Active wellness override selected by user");
                Result = RegistrationOverrideOptions.AddAsActive;
            }

            CloseDialog();
        }

        void CancelRegistration()
        {
            Logger.Info("Wellness override declined by user");

            CancelDialog();
        }
    }
}
