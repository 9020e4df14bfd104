namespace Operations
{
    /// <summary>
    /// Various stages for operations
    /// </summary>
    public enum OperationStatus
    {
        /// <summary>
        /// Created, but not yet started
        /// </summary>
        Created,

        /// <summary>
        /// Started on a queue, or a background task/thread
        /// </summary>
        Started,

        /// <summary>
        /// Successfully completed
        /// </summary>
        Succeeded,

        /// <summary>
        /// The name under which the views read a successful end
        /// </summary>
        Completed = Succeeded,

        /// <summary>
        /// Cancellation was requested
        /// </summary>
        Canceled,

        /// <summary>
        /// Stopped by an non-user generated fault 
        /// </summary>
        Faulted,

        /// <summary>
        /// Stopped by calling the Failed method
        /// </summary>
        Failed,

        /// <summary>
        /// Ended due to device being disconnected
        /// </summary>
        DeviceDisconnected
    }
}
