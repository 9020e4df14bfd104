namespace DeviceManagement.Mac
{
    internal enum CFStringEncoding : uint
    {
        kCFStringEncodingUTF8 = 0x08000100
    }

    internal enum CFNumberType
    {
        kCFNumberShortType = 2
    }
}
