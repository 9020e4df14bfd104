using System.Linq;
using Dynastream.Fit;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.Detection.DotNet
{
    /// <summary>
    /// The second-pass handlers for the device, software and menu group records.
    /// </summary>
    public partial class DeviceFitParser
    {
        /// <summary>
        /// Maps the device capability record to the Wi-Fi, setup and file-delete flags; bits 10, 11
        /// and 25 of the connectivity mask.
        /// </summary>
        private void OnCapabilitiesMesg(object sender, MesgEventArgs e)
        {
            CapabilitiesMesg mesg = (CapabilitiesMesg)e.mesg;
            if (mesg.GetWifiSupported().ToBoolValue())
            {
                IsWifiSupported = true;
            }

            uint? connectivity = mesg.GetConnectivitySupported();
            if (!connectivity.HasValue)
            {
                return;
            }
            if ((connectivity.Value & (1 << 10)) != 0)
            {
                RequiresExplicitFileDelete = true;
            }
            if ((connectivity.Value & (1 << 11)) != 0)
            {
                IsSetupIncomplete = true;
            }
            if ((connectivity.Value & (1 << 25)) != 0)
            {
                IsWifiVerificationSupported = true;
            }
        }

        /// <summary>
        /// Keeps one update file per part number, the highest version seen; the record of the
        /// device's own part number gives its software version.
        /// </summary>
        private void OnSoftwareMesg(object sender, MesgEventArgs e)
        {
            SoftwareMesg mesg = (SoftwareMesg)e.mesg;
            float? version = mesg.GetVersion();
            string partNumber = mesg.GetPartNumberAsString();
            if (partNumber == null || !version.HasValue || version.Value < 0)
            {
                return;
            }
            // Rounds to two decimals before splitting, so 2.345 gives major 2 and minor 35.
            int versionNumber = (int)(version.Value * 100 + 0.5);
            var updateFile = new DeviceUpdateFile(partNumber, null, null, versionNumber / 100, versionNumber % 100);
            if (UpdateFiles.Any(x => x.PartNumber == partNumber && x.CombinedVersion >= updateFile.CombinedVersion))
            {
                return;
            }
            UpdateFiles.RemoveAll(x => x.PartNumber == partNumber);
            UpdateFiles.Add(updateFile);
            if (partNumber == SoftwarePartNumber)
            {
                m_softwareVersionMajor = updateFile.MajorVersion;
                m_softwareVersionMinor = updateFile.MinorVersion;
            }
        }

        private void OnHrmProfileMesg(object sender, MesgEventArgs e)
        {
            if (((HrmProfileMesg)e.mesg).GetEnabled().ToBoolValue())
            {
                HasHeartRateMonitor = true;
            }
        }

        /// <summary>
        /// The last file-creator record wins.
        /// </summary>
        private void OnFileCreatorMesg(object sender, MesgEventArgs e)
        {
            m_fileCreatorSoftwareVersion = (((FileCreatorMesg)e.mesg).GetSoftwareVersion() ?? 0).ToString();
        }

        /// <summary>
        /// A parent of ushort.MaxValue means the group has no parent.
        /// </summary>
        private void OnMenuGroupMesg(object sender, MesgEventArgs e)
        {
            MenuGroupMesg mesg = (MenuGroupMesg)e.mesg;
            ushort index = mesg.GetMessageIndex() ?? ushort.MaxValue;
            ushort? parentIndex = mesg.GetParentIndex();
            if (parentIndex == ushort.MaxValue)
            {
                parentIndex = null;
            }
            m_settingsMenuGroups.Add(new SettingsMenuGroup(index, parentIndex));
        }

        /// <summary>
        /// FIT battery status codes are the BatteryStatus values; the last record wins.
        /// </summary>
        private void OnDeviceInfoMesgEvent(object sender, MesgEventArgs e)
        {
            byte? batteryStatus = ((DeviceInfoMesg)e.mesg).GetBatteryStatus();
            BatteryStatus = batteryStatus.HasValue ? (BatteryStatus)batteryStatus.Value : BatteryStatus.BatteryStatus_Undefined;
        }
    }
}
