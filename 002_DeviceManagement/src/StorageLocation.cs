namespace DeviceManagement
{
	/// <summary>
	/// Enumerates the different types of storage locations this interface can
	/// access.
	/// </summary>
	public enum StorageLocation
	{
		/// <summary>
		/// Specifies the internal storage mounted as the primary drive for most devices.
		/// </summary>
		Internal,

		/// <summary>
		/// Specifies the storage that is mounted to the "SD" location as it appears within mtp
		/// </summary>
		Sd,

		/// <summary>
		/// Specifies the storage that is mounted to the "Media" location as it appears within mtp
		/// </summary>
		Media,

		InternalPath,

		SdTemp,
	}
}
