using System;

namespace Dorleren.Omt.Util.Progress
{
    /// <summary>
    /// Progress given in bytes: Completed out of Total, at Rate bytes a second.
    /// </summary>
    [CLSCompliant(true)]
    public class TransferProgressBytes : ITransferProgress
    {
        public TransferProgressBytes(long completed, long total, double rate)
        {
            Completed = completed;
            Total = total;
            Rate = rate;
        }

        public double Completed { get; }

        public double Total { get; }

        public double Rate { get; }

        public Units Units => Units.Bytes;
    }
}
