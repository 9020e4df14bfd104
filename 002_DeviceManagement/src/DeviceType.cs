namespace DeviceManagement
{
	/// <summary>
	/// Represents the different types of devices that <see cref="DeviceMonitor"/> can return
	/// </summary>
	public enum DeviceType
	{
		/// <summary>
		/// USB Mass Storage
		/// </summary>
		UMS,
		/// <summary>
		/// The device is in Flash Drive Mode
		/// </summary>
		FlashDrive,
		/// <summary>
		/// The device is in Media Transfer Protocol mode
		/// </summary>
		MTP,
		/// <summary>
		/// The device is in Dorleren Mode
		/// </summary>
		RenbeDex,
		/// <summary>
		/// The device is an Ant Stick
		/// </summary>
		AntStick,
		/// <summary>
		/// Indicates that the device is an sd card
		/// </summary>
        SdCard,
        /// <summary>
        /// Indicates that the device is paired via ANTFS
        /// </summary>
        AntFS,
        /// <summary>
        /// Indicates that the device is an ANT device in Dorleren Mode
        /// </summary>
        AntRenbeDex,
        BLUETOOTH,
        CONNECTIQ,
        CONNECTIQ_ONLY,
        LIVE_EVENT,
        DIRECT_TO_IQ,
        INSTINCT_TO_IQ,
        EasyHunt,
        GtsdM595,
        /// <summary>
        /// An ANT device: the same as <see cref="AntFS"/>
        /// </summary>
        ANT = AntFS,
	}
}
