/*
 * Lets the user decide whether a newly added device replaces one of the similar devices already
 * recorded on the pending item. The constructor turns those similar devices into selectable
 * entries and preselects the first. The header, body and button texts switch between single and
 * multiple wording. NextCommand receives the user's choice: on true it records the selected old
 * device for replacement and copies its friendly name onto the new device, and in either case it
 * signals completion.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Wizard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    internal class ReplacementBackupViewModel : Completable<bool>
    {
        private PendingItem m_pendingItem;
        public string HeaderText => HasMultipleSimilarDevices
            ? Properties.Resources.SimilarDevicesFoundHeader
            : Properties.Resources.SimilarDeviceFoundHeader;

        public string BodyText
        {
            get
            {
                if (HasMultipleSimilarDevices)
                {
                    return Properties.Resources.SimilarDevicesFoundBody;
                }

                // With one similar device the body names it by its friendly name, falling back to
                // its model when that is blank. With no similar devices modelName stays null, and
                // string.Format leaves that slot empty.
                var modelName = m_pendingItem.SimilarDevices?.FirstOrDefault()?.FriendlyName;
                if (string.IsNullOrWhiteSpace(modelName))
                {
                    modelName = m_pendingItem.SimilarDevices?.FirstOrDefault()?.Model;
                }

                return string.Format(Properties.Resources.SimilarDeviceFoundBody, modelName);
            }
        }

        public string PrimaryButtonText => HasMultipleSimilarDevices
            ? Properties.Resources.Replace
            : Properties.Resources.Yes;

        public string SecondaryButtonText => HasMultipleSimilarDevices
            ? Properties.Resources.DoNotReplace
            : Properties.Resources.No;
        public List<ReplacementItem> OldDevices { get; }

        public bool HasMultipleSimilarDevices { get; set; }
        public ICommand NextCommand { get; }
        public ReplacementBackupViewModel(PendingItem pendingItem)
        {
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            // The null-conditional makes a null list compare as false, so null, zero or one device
            // all select the single-device wording, while two devices make this true.
            HasMultipleSimilarDevices = pendingItem.SimilarDevices?.Count > 1;
            OldDevices = new List<ReplacementItem>();
            NextCommand = new RelayCommand<bool>(Next);
            // Runs after OldDevices is created, since it adds to that list; a null SimilarDevices
            // list adds nothing.
            PopulateOldDevices(pendingItem.SimilarDevices);
        }

        private void PopulateOldDevices(List<IClientDevice> similarDevices)
        {

            foreach (var device in similarDevices ?? Enumerable.Empty<IClientDevice>())
            {
                var item = new ReplacementItem { Device = device, DisplayName = device.FriendlyName, IsSelected = false };
                OldDevices.Add(item);
            }

            if (OldDevices?.Count > 0)
            {
                // Preselects the first entry so that a replace choice has a device to use even if
                // the user picks nothing.
                OldDevices.FirstOrDefault().IsSelected = true;
            }
        }

        private void Next(bool replace)
        {
            if (replace)
            {
                var selectedDevice = FindSelectedDevice();
                m_pendingItem.DeviceForReplacement = selectedDevice;
                // The new device takes over the friendly name of the device it replaces.
                m_pendingItem.Device.FriendlyName = selectedDevice.FriendlyName;
            }
            OnCompleted();
        }

        private IClientDevice FindSelectedDevice()
        {
            // Returns the first selected entry, so if several are marked only the earliest counts.
            return OldDevices?.FirstOrDefault(x => x.IsSelected)?.Device;
        }
    }

    internal class ReplacementItem
    {
        public IClientDevice Device { get; set; }
        public string DisplayName { get; set; }
        public bool IsSelected { get; set; }
    }
}
