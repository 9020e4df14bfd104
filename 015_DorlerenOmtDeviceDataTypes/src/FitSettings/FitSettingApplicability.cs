using System;

namespace Dorleren.Omt.Device.DataTypes.FitSettings
{
    /// <summary>
    /// Bit flags, so a field can hold several applicabilities at once. Unknown is zero and so
    /// matches any HasFlag test.
    /// </summary>
    [Flags]
    public enum FitSettingApplicability
    {
        /// <summary>
        /// The setting has no defined applicability.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// No additional context needed for the setting.
        /// </summary>
        None = 1 << 0,

        /// <summary>
        /// The setting is to be shown during First Time Setup.
        /// </summary>
        InitialSetup = 1 << 1,

        /// <summary>
        /// The setting is to be shown in Unit Configuration.
        /// </summary>
        Config = 1 << 2,

        /// <summary>
        /// The setting is required by the device and cannot be removed from either Config or FTS
        /// </summary>
        Required = 1 << 3
    }
}
