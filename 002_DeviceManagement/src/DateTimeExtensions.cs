using System;

namespace DeviceManagement
{
    static class DateTimeExtensions
    {
        /// <summary>
        /// Returns the time since Dec 31, 1989 (the device's epoch).
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static TimeSpan GetDorlerenTime(this DateTime dateTime)
        {
            // Converted to UTC first, so local times in any zone map to the same offset from the
            // UTC epoch.
            return dateTime.ToUniversalTime().Subtract(DorlerenEpoch);
        }

        /// <summary>
        /// Converts a TimeSpan into a datetime using the device's epoch.
        /// </summary>
        /// <param name="dorlerenTime"></param>
        /// <returns></returns>
        public static DateTime FromDorlerenTime(this TimeSpan dorlerenTime)
        {
            // Result is local time; a round trip through GetDorlerenTime yields the original
            // instant.
            return DorlerenEpoch.Add(dorlerenTime).ToLocalTime();
        }

        private static readonly DateTime DorlerenEpoch = new DateTime(1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);
    }
}
