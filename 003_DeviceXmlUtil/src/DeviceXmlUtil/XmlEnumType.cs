namespace DeviceXmlUtil;

/// <summary>
/// Named values of numbers that the device XML holds.
/// </summary>
public static class XmlEnumType
{
    /// <summary>
    /// Values of an OEM volume's permissions attribute (bit 1 read, bit 2 write).
    /// </summary>
    public static class OEMVolumePermissions
    {
        public const short WriteOnly = 2;
    }
}
