namespace DeviceManagement.LibMtp
{
    /// <summary>
    /// LIBMTP_error_number_t.
    /// </summary>
    internal enum ErrorCode
    {
        None = 0,
        General,
        PtpLayer,
        UsbLayer,
        MemoryAllocation,
        NoDeviceAttached,
        StorageFull,
        Connecting,
        Cancelled
    }
}
