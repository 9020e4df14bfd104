/*
 * Holds a FIT timestamp as unsigned seconds from the epoch and converts it to and from
 * System.DateTime in UTC.
 */
namespace Dynastream.Fit
{
    /// <summary>A FIT date_time: seconds since 1989-12-31 00:00:00 UTC.</summary>
    public class DateTime
    {
        private static readonly System.DateTime Epoch = new System.DateTime(1989, 12, 31, 0, 0, 0, System.DateTimeKind.Utc);
        private readonly uint timeStamp;

        public DateTime(uint timeStamp)
        {
            this.timeStamp = timeStamp;
        }

        public DateTime(System.DateTime dateTime)
        {
            // Local and unspecified inputs are converted to UTC first, and the cast drops
            // fractional seconds, so 1.9 seconds after the epoch stores 1.
            timeStamp = (uint)(dateTime.ToUniversalTime() - Epoch).TotalSeconds;
        }

        public uint GetTimeStamp()
        {
            return timeStamp;
        }

        public System.DateTime GetDateTime()
        {
            return Epoch.AddSeconds(timeStamp);
        }
    }
}
