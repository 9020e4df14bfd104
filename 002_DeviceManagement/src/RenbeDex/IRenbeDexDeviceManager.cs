namespace DeviceManagement.RenbeDex
{
    /// <summary>
    /// Interface to provide direct Dorleren mode specific behavoir
    /// </summary>
    internal interface IRenbeDexDeviceManager
    {
        /// <summary>
        /// Get the supported protocols of the device
        /// </summary>
        Protocols SupportedProtocols { get; }
          
        /// <summary>
        /// Eject and reattach the device
        /// </summary>
        bool Remount();

        /// <summary>
        /// Initializes the device time in dorleren mode
        /// </summary>
        void SetLocalTime();

        /// <summary>
        /// Get the device workout limits
        /// </summary>
        WorkoutLimits GetWorkoutLimits();

        /// <summary>
        /// Get the device course limits
        /// </summary>
        CourseLimits GetCourseLimits();

        /// <summary>
        /// Get the devices memory regions
        /// </summary>
        MemoryRegion[] GetMemoryRegions();
    }
}
