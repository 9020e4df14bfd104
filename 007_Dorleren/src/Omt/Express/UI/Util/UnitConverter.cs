/*
 * Formats a byte count as a size string with a localized unit name from Resources, scaling by 1000
 * or 1024.
 */
using Dorleren.Omt.Express.Properties;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.Util
{
    public static class UnitConverter
    {
        private static readonly List<string> Unit = new List<string> { Resources.Bytes, Resources.Kilobyte, Resources.Megabyte, Resources.Gigabyte, Resources.Terabyte };

        public enum Multiplier
        {
            Decimal = 1000,
            Binary = 1024
        }

        public static string ParseDisplaySize(double size, int decimalPrecision = 1, UnitConverter.Multiplier unitMultiplier = UnitConverter.Multiplier.Binary)
        {
            size = Math.Abs(size);

            int unitMultiple = (int)unitMultiplier;
            int i = 0;
            // The comparison is strict, so exactly 1024 stays at the first unit while 1536 becomes
            // 1.5 at the second. The last unit caps the loop.
            while (size > unitMultiple && i < Unit.Count - 1) { size /= unitMultiple; i++; }

            double roundScale = Math.Pow(10, decimalPrecision);
            // Rounds up rather than to the nearest value: 1.01 with precision 1 becomes 1.1.
            size = Math.Ceiling(size * roundScale);
            size = size / roundScale;

            return String.Format("{0:" + String.Format("N{0}", decimalPrecision) + "} {1}", size, Unit[i]);
        }
    }
}
