using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Service.Update.AutoCheck
{
    /// <summary>
    /// Request payload for setting auto-download on a device.
    /// </summary>
    public class SetAutoDownloadRequest
    {
        /// <summary>
        /// The device to modify the auto-download setting for. 
        /// </summary>
        public IDevice Device { get; set; }

        /// <summary>
        /// The device's auto-download value to set it to
        /// </summary>
        public bool ShouldAutoDownload { get; set; }
    }

    /// <summary>
    /// Response payload for auto setting a device's ability to auto-download updates
    /// </summary>
    [DataContract]
    [KnownType(typeof(DorlerenDevice))]
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    public class SetAutoDownloadResponse
    {
        [DataMember(Order = 0, Name = "Device")]
        private readonly IDevice m_device;
        /// <summary>
        /// Stored as given; no time zone conversion is done.
        /// </summary>
        [DataMember(Order = 1, Name = "NextScheduledCheck")]
        private readonly System.DateTime m_nextScheduledCheck;

        /// <summary>
        /// The device with the new auto-download value set
        /// </summary>
        public IDevice Device{ get { return m_device; } }
        
        /// <summary>
        /// The next time auto-scheduled checks will run for this device.
        /// If this is equal to the time set, or the current time, we expect to run it immediately.
        /// If it is in the future, updates to the new day are scheduled for a future time.
        /// </summary>
        public System.DateTime NextScheduledCheck { get { return m_nextScheduledCheck; } }

        /// <summary>
        /// Instantiate a new response object.
        /// </summary>
        /// <param name="device">the device, will be returned by <see cref="Device"/></param>
        /// <param name="nextCheck">The next time auto-scheduled checks will run for this device.
        /// If this is equal to the time set, or the current time, we expect to run it immediately.</param>
        /// <exception cref="System.ArgumentNullException"><c>device</c> was <c>null</c></exception>
        public SetAutoDownloadResponse(IDevice device, System.DateTime nextCheck)
        {
            if (device == null)
            {
                throw new System.ArgumentNullException("device");
            }

            m_device = device;
            m_nextScheduledCheck = nextCheck;
        }
    }
}
