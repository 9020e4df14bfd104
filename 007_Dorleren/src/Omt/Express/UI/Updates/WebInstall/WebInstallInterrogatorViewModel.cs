/*
 * Records whether content should go to the device's internal storage or to its SD card, and
 * reports that choice by completing. The constructor takes the first SD-type prerequisite and the
 * first internal-storage prerequisite from the list, and throws if either is missing, so the size
 * properties can read both without null checks. The view binds to the size, card-type and image
 * properties and invokes one of three commands. The SD and device commands set the two flags to
 * opposite values and then call OnCompleted. Cancel calls OnAborted and leaves both flags at their
 * default of false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Operation.Map;

namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    /// <summary>
    /// Used to determine what to do before we start updating the maps
    /// </summary>
    public class WebInstallInterrogatorViewModel : Completable
    {
        /// <summary>
        /// The first prerequisite of type ConfirmSd or InsertSd; its Size feeds MinimumSdSize. It
        /// is never null once construction succeeds.
        /// </summary>
        private readonly Prerequisite m_sdPrereq;
        private readonly Prerequisite m_devicePrereq;
        private int m_stepNumber;
        private int m_totalSteps;

        public IClientDevice Device { get; }
        
        public string Title
        {
            get { return string.Format(Resources.StepTitleFormat, StepNumber, TotalSteps, Resources.PreparingDevice); }
        }

        public int StepNumber
        {
            get { return m_stepNumber; }
            set
            {
                Set(() => StepNumber, ref m_stepNumber, value);
                // Title is built from StepNumber and TotalSteps, so bound views must also be told
                // that Title changed.
                RaisePropertyChanged(() => Title);
            }
        }

        public int TotalSteps
        {
            get { return m_totalSteps; }
            set
            {
                Set(() => TotalSteps, ref m_totalSteps, value);
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// The minimum SD size is the largest between the maps for sd and the minimum viable device size
        /// </summary>
        public long MinimumSdSize
        {
            // The larger of the two values wins: a card minimum of 4000 and a prerequisite size of
            // 6000 give 6000.
            get { return Math.Max(Device.Device.SdCardInfo.MinSize, m_sdPrereq.Size); }
        }

        public long MinimumDeviceSize
        {
            get { return m_devicePrereq.Size; }
        }

        public string SdCardType
        {
            // Any expansion type other than MicroSd falls through to the full-size SD card
            // wording.
            get { return Device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.MicroSd ? Resources.AMicroSDCard : Resources.AnSDCard; }
        }

        public string SdCardImagePath
        {
            get
            {
                // This uses the same MicroSd test as SdCardType, so the image always matches the
                // wording.
                return string.Format("/Resources/Graphics/{0}", Device.Device.ExpansionType == Networking.Omt.Dto.UnitService.ExpansionType.MicroSd ? "Express_Icon_Micro_SD_Card.png" : "Express_Icon_SD_Card.png");
            }
        }

        public bool InstallInternal { get; private set; }

        public bool InstallSd { get; private set; }

        public ICommand SdCommand { get; }

        public ICommand DeviceCommand { get; }

        public ICommand CancelCommand { get; }

        public WebInstallInterrogatorViewModel(IClientDevice device, IEnumerable<Prerequisite> prereqs)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // A null list gives null here, so it is reported by the ArgumentException below rather
            // than an ArgumentNullException. When several prerequisites match, only the first is
            // used.
            m_sdPrereq = prereqs == null ? null : prereqs.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.ConfirmSd || x.PrerequisiteType == PrerequisiteType.InsertSd);
            m_devicePrereq = prereqs == null ? null : prereqs.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.ConfirmInternal);

            if (m_sdPrereq == null)
            {
                throw new ArgumentException("prereqs must contain an sd prereq");
            }

            if (m_devicePrereq == null)
            {
                throw new ArgumentException("prereqs must contain a ConfirmInternal prereq");
            }

            Device = device;
            SdCommand = new RelayCommand(SdOptionSelected);
            DeviceCommand = new RelayCommand(DeviceOptionSelected);
            CancelCommand = new RelayCommand(OnAborted);
        }

        private void SdOptionSelected()
        {
            // The flags are set before OnCompleted so anything reacting to completion reads the
            // final choice.
            InstallInternal = false;
            InstallSd = true;
            OnCompleted();
        }

        private void DeviceOptionSelected()
        {
            InstallInternal = true;
            InstallSd = false;
            OnCompleted();
        }
    }
}
