namespace Dorleren.Omt.Device.DataTypes
{
    using System;

    /// <summary>
    /// Arguments to go along with the ANT Stick event.
    /// </summary>
    public class AntStickEventArgs : EventArgs
    {
        /// <summary>
        /// Asks for the status of the ANT Stick
        /// </summary>
        public AntStickStatus Status { get; private set; }

        /// <summary>
        /// Creates an instance of the event args
        /// </summary>
        /// <param name="status">the status</param>
        public AntStickEventArgs(AntStickStatus status)
        {
            // Set only here, so the status stays fixed for this event.
            Status = status;
        }
    }
}
