/*
 * Read-only struct with the same four progress figures as OperationProgress, but none can be null,
 * so each must be supplied; a default instance holds zeros.
 */
using System;

namespace Operations
{
    public struct OperationProgressReport
    {
        public OperationProgressReport(double percent, TimeSpan timeLeft, double downloadRate, double transferRate)
        {
            Percent = percent;
            TimeLeft = timeLeft;
            DownloadRate = downloadRate;
            TransferRate = transferRate;
        }

        public double Percent { get; }

        public TimeSpan TimeLeft { get; }

        public double DownloadRate { get; }

        public double TransferRate { get; }
    }
}
