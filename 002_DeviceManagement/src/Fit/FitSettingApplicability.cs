using System;

namespace DeviceManagement.Fit
{
    /// <summary>
    /// Enumerates the different setting applicabilities. This may currently be combined. 
    /// </summary>
    [Flags]
    public enum FitSettingApplicability
    {
        /// <summary>
        /// Unknown setting
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// No special context. Setting may be atted at any point.
        /// </summary>
        None = 1,
        /// <summary>
        /// Setting is used to setup the device. Setting should be used at setup or when certain conditions are met.
        /// </summary>
        InitialSetup = 2,
        /// <summary>
        /// Setting is used as a configurable option. Setting should be used when an option would be wanted.
        /// </summary>
        Config = 4,
        /// <summary>
        /// Setting is required and requires some shadow UI to enter a status.
        /// </summary>
        Required = 8,
    }
}
