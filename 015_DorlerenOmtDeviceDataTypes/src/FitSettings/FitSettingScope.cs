using System;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    /// <summary>
    /// Bit flags. Unknown (0) and None (1) are different.
    /// </summary>
    [Flags]
    public enum FitSettingScope
    {
        /// <summary>
        /// The setting has no defined scope.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The setting is not Global or Local and has no settable scope.
        /// </summary>
        None = 1 << 0,

        /// <summary>
        /// The setting can be applied only on the device.
        /// </summary>
        Local = 1 << 1,

        /// <summary>
        /// The setting can be applied to all devices.
        /// </summary>
        Global = 1 << 2
    }
}
