/*
 * Add-device step with one switch. ShouldAlwaysBackup reads and writes the device's own flag, so
 * the choice is stored on the device object directly. Next completes the step with true whatever
 * the switch holds.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Wizard;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that asks whether the new device is always backed up when it connects.
    /// </summary>
    public class DeviceSettingsViewModel : Completable<bool>
    {
        private readonly IClientDevice m_device;

        public bool ShouldAlwaysBackup
        {
            get { return m_device.ShouldAlwaysBackup; }
            set
            {
                m_device.ShouldAlwaysBackup = value;
                // The value lives on the device, not in a field here, so the change notification
                // is raised by hand.
                RaisePropertyChanged(() => ShouldAlwaysBackup);
            }
        }

        public ICommand NextCommand { get; }

        public DeviceSettingsViewModel(IClientDevice device)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            NextCommand = new RelayCommand(() => OnCompleted(true));
        }
    }
}
