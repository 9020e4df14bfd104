/*
 * Record of optional progress figures, where null means a figure is not supplied. Init setters let
 * a with-expression replace one value, and equality compares all four values.
 */
using System;

namespace Operations
{
    public record OperationProgress
    {
        public OperationProgress(double? PctComplete, TimeSpan? Timeleft, double? DownloadRate, double? TransferRate)
        {
            this.PctComplete = PctComplete;
            this.Timeleft = Timeleft;
            this.DownloadRate = DownloadRate;
            this.TransferRate = TransferRate;
        }

        public double? PctComplete { get; init; }

        public TimeSpan? Timeleft { get; init; }

        public double? DownloadRate { get; init; } // bytes/second

        public double? TransferRate { get; init; } // bytes/seconds
    }
}
