namespace Dorleren.Omt.Service.Operation.Device
{
    /// <summary>
    /// Holds a response detail for a device remount request.
    /// </summary>
    public class RemountDeviceResponse
    {
        /// <summary>
        /// Gets if the device is attached to the OS.
        /// </summary>
        public bool IsAttached
        {
            get{ return m_isAttached; }
        }
        private readonly bool m_isAttached;

        /// <summary>
        /// Gets if the OS supports remounting for the device.
        /// </summary>
        public bool SupportsRemount
        {
            get{ return m_supportsRemount; }
        }
        private readonly bool m_supportsRemount;

        /// <summary>
        /// True if the remount operation was a success, otherwise false.
        /// </summary>
        public bool IsSuccessful
        {
            get{ return m_isSuccessful; }
        }
        private readonly bool m_isSuccessful;

        /// <summary>
        /// Constructs a RemountDeviceResponse.
        /// </summary>
        /// <param name="isAttached">True if the device is attached to the OS, otherwise false.</param>
        /// <param name="supportsRemount">True if the OS supports remounting for the device, otherwise false.</param>
        /// <param name="isSuccessful">True if the remount operation was a success, otherwise false.</param>
        public RemountDeviceResponse(bool isAttached, bool supportsRemount, bool isSuccessful)
        {
            // The three flags are stored independently of each other; a caller should read
            // IsSuccessful alongside IsAttached and SupportsRemount rather than on its own.
            m_isAttached = isAttached;
            m_supportsRemount = supportsRemount;
            // Whether the remount operation itself succeeded, as reported by the caller that built
            // this response.
            m_isSuccessful = isSuccessful;
        }
    }
}
