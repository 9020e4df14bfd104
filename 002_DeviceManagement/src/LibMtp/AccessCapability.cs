namespace DeviceManagement.LibMtp
{
    /// <summary>
    /// The values must match the MTP access capability codes, since they are read directly from the
    /// storage structure.
    /// </summary>
    internal enum AccessCapability : ushort
    {
        /// <summary>
        /// Can read and write.
        /// </summary>
        ReadWrite = 0x0000,
        /// <summary>
        /// Only reading allowed. 
        /// </summary>
        ReadOnly = 0x0001,
        /// <summary>
        /// Cannot write but can delete objects.
        /// </summary>
        ReadOnlyWithObjectDeletion = 0x0002,
    }
}
