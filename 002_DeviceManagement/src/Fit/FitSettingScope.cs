using System;

namespace DeviceManagement.Fit
{
    /// <summary>
    /// Enumerates the different setting scopes. This may currently be combined.
    /// </summary>
    [Flags]
    public enum FitSettingScope
    {
        /// <summary>
        /// Unkown setting scope.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Setting does not have a scope.
        /// </summary>
        None = 1,
        /// <summary>
        /// Setting has a local scope
        /// </summary>
        Local = 2,
        /// <summary>
        /// Setting has a global scope
        /// </summary>
        Global = 4,
    }
}
