/*
 * Per-device settings marked for storage under the local application data folder; the private
 * constructor leaves creation to reflection, as SettingsManager does.
 */
using System;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.Settings {
    [SpecialFolderSerializable(Environment.SpecialFolder.LocalApplicationData)]
    public class DeviceSettings {
        public bool HasIgnoredLteNoConnectAccountPrompt { get; set; }

        public DateTime? LastSyncTime { get; set; }

        private DeviceSettings() { }
    }
}
