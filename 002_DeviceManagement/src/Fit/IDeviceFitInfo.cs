using System.Collections.Immutable;

namespace DeviceManagement.Fit
{
    /// <summary>
    ///  Provides additional device information that Core may need to know
    /// </summary>
    public interface IDeviceFitInfo
    {
        /// <summary>
        /// Returns the device's FIT manufacturer Id
        /// </summary>
        ushort MfgId { get; }

        /// <summary>
        /// Returns the device's dorleren defined device type.
        /// </summary>
        ushort DeviceType { get; }

        /// <summary>
        /// Returns whether the device requires an explicit file delete
        /// </summary>
        bool RequiresExplicitFileDelete { get; }

        /// <summary>
        /// Returns whether the device setup has been completed.
        /// </summary>
        bool IsSetupIncomplete { get; }

        /// <summary>
        /// Returns the supported settings of the device.
        /// </summary>
        ImmutableArray<DeviceFitSetting> SupportedSettings { get; }

        /// <summary>
        /// Returns the Fit Menu Group of the device.
        /// </summary>
        FitMenuGroup SettingsMenu { get; }

        /// <summary>
        /// Returns the battery status of the device.
        /// </summary>
        BatteryStatus? BatteryStatus { get; }

        /// <summary>
        /// Returns whether the device supports wifi-enabled.
        /// </summary>
        bool IsWifiSupported { get; }

        /// <summary>
        /// Returns whether the device supports wifi verification.
        /// </summary>
        bool IsWifiVerificationSupported { get; }
    }
}
