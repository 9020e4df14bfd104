namespace Dorleren.Omt.Util
{
    using System;

    public static class DateTimeExtensions
    {
        private static readonly DateTime DorlerenEpoch = new DateTime(1989, 12, 31, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Gets the time elapsed since 12/31/1989 GMT midnight.
        /// </summary>
        /// <returns>The time representing the difference between local GMT time and 12/31/1989 GMT midnight.</returns>
        public static TimeSpan GetDorlerenTime(this DateTime dateTime)
        {
            // ToUniversalTime treats an Unspecified kind as local, so only Utc values are used
            // unchanged; times before the epoch give a negative span.
            return dateTime.ToUniversalTime().Subtract(DorlerenEpoch);
        }

        public static DateTime FromDorlerenTime(TimeSpan dorlerenTime)
        {
            // The span is added to the UTC epoch, so the inverse of GetDorlerenTime holds only
            // after converting back to local time.
            DateTime fromGmtTime = DorlerenEpoch.Add(dorlerenTime);

            return fromGmtTime.ToLocalTime();
        }
    }
}
