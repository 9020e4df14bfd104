using System;
using System.IO;
using Dorleren.Omt.Service.Util;

namespace Dorleren.Omt.Service.ConnectIq
{
    /// <summary>
    /// Where the Connect IQ app details of a device are kept, and the app ids as the device's installed-apps messages
    /// hold them: 16 bytes with the first three fields of the Guid in big-endian order.
    /// </summary>
    public static class IqUtils
    {
        public static string GetConnectIqAppInfoPath(uint unitId) => Path.Combine(NonVol.GetDevicePath(unitId), "ConnectIqAppInfo.xml");

        /// <summary>The apps that come with the device carry ids of one prefix.</summary>
        public static bool IsPreloaded(this Guid appId) => appId.ToString().StartsWith("C0FFEE15-600D", StringComparison.OrdinalIgnoreCase);

        public static Guid CreateBigEndianGuid(this byte[] bytes)
        {
            var copy = (byte[])bytes.Clone();
            SwapGuidFields(copy);
            return new Guid(copy);
        }

        public static byte[] ToBigEndianByteArray(this Guid guid)
        {
            var bytes = guid.ToByteArray();
            SwapGuidFields(bytes);
            return bytes;
        }

        /// <summary>Guid's own byte form holds its int and two shorts little-endian; reversing them turns one form into the other.</summary>
        private static void SwapGuidFields(byte[] bytes)
        {
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
        }
    }
}
