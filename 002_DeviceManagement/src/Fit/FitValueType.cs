namespace DeviceManagement.Fit
{
    /// <summary>
    /// Enumerates the different value types a setting could have.
    /// </summary>
    public enum FitValueType
    {
        /// <summary>
        /// Unkown setting type.
        /// </summary>
        Unknown, 
        /// <summary>
        /// A boolean setting type.
        /// </summary>
        Bool,
    }
}
