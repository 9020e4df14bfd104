namespace Dorleren.Omt.Device.DataTypes
{
    using System;

    /// <summary>
    /// Contains information regarding a device detection event. This information is provided by the SDK
    /// and can be used by user interface components to manipulate the device lists.
    /// </summary>
    public class DeviceEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the Unit ID of the device that raised the event.
        /// </summary>
        public uint UnitID { get; private set; }

        /// <summary>
        /// Constructor that sets all properties.
        /// </summary>
        /// <param name="unitID">the unit ID</param>
        public DeviceEventArgs(uint unitID)
        {
            // Only the unit ID is carried, so handlers must find the rest of the device details
            // from it.
            UnitID = unitID;
        }
    }
}
