using System;

namespace Dorleren.Omt.Util.Progress
{
    /// <summary>
    /// Progress given as a percentage: Completed out of a Total of 100.
    /// </summary>
    [CLSCompliant(true)]
    public class TransferProgressPercentage : ITransferProgress
    {
        public TransferProgressPercentage(double percentage)
        {
            Completed = percentage;
        }

        public double Completed { get; }

        public double Total => 100;

        public double Rate => 0;

        public Units Units => Units.Percentage;
    }
}
