namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// All request metaData about the unit that is needed in order to retrieve basic capabilities.
    /// </summary>
    public class BasicUnitInfo
    {
        /// <summary>
        /// The device unit ID.
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// The serial number of the device.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// The first fix, in seconds since the GPS epoch.
        /// </summary>
        public long? FirstFix { get; set; }
    }
}
