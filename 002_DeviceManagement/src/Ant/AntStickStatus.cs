namespace DeviceManagement.Ant
{
    /// <summary>
    /// Enumerates the different states of the Ant stick. This is used for devices that are Ant capable but not detectable without Ant assistance
    /// </summary>
    public enum AntStickStatus
    {
        /// <summary>
        /// The Ant stick is not present.
        /// </summary>
        Disconnected,

        /// <summary>
        /// The Ant stick is connect and being used by DeviceManagement.
        /// </summary>
        Connected,

        /// <summary>
        /// The Ant stick is connected but in use by another process and thus not available to DeviceManagement.
        /// </summary>
        ConnectedUnavailable,

        /// <summary>
        /// The Ant stick is connected and available to DeviceManagement: the same as <see cref="Connected"/>.
        /// </summary>
        Available = Connected
    }
}
