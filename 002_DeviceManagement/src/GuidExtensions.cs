/*
 * Splits the Guid's 32 hex digits, in ToString order with hyphens removed, into four 8-digit
 * groups and parses each as a uint, with the first group at index 0.
 */
using System;
using System.Globalization;

namespace DeviceManagement
{
    internal static class GuidExtensions
    {
        public static uint[] ConvertTo4ByteChunkArray(this Guid dorlerenGuid)
        {
            var id = dorlerenGuid.ToString().Replace("-", string.Empty);
            var idArray = new uint[4];

            for (int i = 0; i < 4; i++)
            {
                idArray[i] = uint.Parse(id.Substring(i * 8, 8), NumberStyles.HexNumber);
            }

            return idArray;
        }
    }
}
