namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// The device's file encryption, keyed by its unit id: the device library's TEA.
    /// </summary>
    public static class TEA
    {
        public static byte[] Encrypt(byte[] data, uint unitId) => DeviceManagement.TEA.Encrypt(data, unitId);

        public static byte[] Decrypt(byte[] data, uint unitId) => DeviceManagement.TEA.Decrypt(data, unitId);
    }
}
