using System;
using System.Runtime.CompilerServices;

#nullable enable

namespace Utilities
{
    /// <summary>
    /// An immutable snapshot of bytes done, rate per second and optional total, from which
    /// completion and remaining time are derived.
    /// </summary>
    public record ProgressReport(long CurrentBytes, double Rate, long? TotalBytes)
    {
        public double? GetPctComplete()
        {
            if (CurrentBytes == 0) return 0;
            if (TotalBytes == null || TotalBytes == 0) return null;

            // Returns a fraction rather than a percentage: 25 of 100 gives 0.25.
            return (double)CurrentBytes / (long)TotalBytes;
        }

        public TimeSpan? GetTimeLeft()
        {
            if (CurrentBytes == 0 || Rate == 0 || TotalBytes == null || TotalBytes == 0) return null;

            // With total 100, current 40 and rate 20, this gives (100 − 40) / 20 = 3 seconds.
            return TimeSpan.FromSeconds(((long)TotalBytes - CurrentBytes) / Rate);
        }
    }
}
