/*
 * Combines progress from several sources into one figure. OperationStatusAggregator serves as the
 * progress listener for sub-operations. It stores each report by token, recomputes per-phase
 * totals over all stored sub-statuses, writes them into the parent OperationStatus, and then
 * reports the parent to its own listener. TransferProgressByteAggregator keeps one byte count
 * across a series of transfers: finished transfers build a cumulative base, and the current
 * transfer's partial bytes are added on top.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Operation.Progress
{
    public class OperationStatusAggregator : IProgress<IOperationStatus>
    {
        private readonly OperationStatus m_status;
        private readonly IProgress<IOperationStatus> m_progress;
        /// <summary>
        /// Latest status per sub-operation token; a newer report from the same token replaces the
        /// older one.
        /// </summary>
        private readonly Dictionary<OperationToken, IOperationStatus> m_subOperationStatus;

        public OperationStatusAggregator(OperationStatus status, IProgress<IOperationStatus> progress)
        {
            m_status = status;
            m_progress = progress;
            m_subOperationStatus = new Dictionary<OperationToken, IOperationStatus>();
        }

        /// <summary>
        /// Totals are rebuilt from scratch on each report, so every stored sub-status counts once
        /// per phase. Example for bytes: sub-operations at 30 of 100 and 20 of 50 bytes give 50 of
        /// 150 bytes, with their rates summed. Phases in other units become a percentage: summed
        /// completed over summed total. The parent is reported only after the lock is released.
        /// </summary>
        public void Report(IOperationStatus value)
        {
            lock(m_subOperationStatus)
            {
                // Add/replace record of this sub operation's status info
                m_subOperationStatus[value.Token] = value;

                // Aggregate all of the information we have on the current status of the sub operations
                var phaseProgressTotal = new Dictionary<Phase, ITransferProgress>();
                foreach (var operation in m_subOperationStatus.Values)
                {
                    foreach (var progress in operation.PhaseProgresses)
                    {
                        double incomingCompleted = progress.Completed;
                        double incomingTotal = progress.Total;
                        double incomingRate = progress.Rate;

                        if (phaseProgressTotal.ContainsKey(progress.Phase))
                        {
                            var existing = phaseProgressTotal[progress.Phase];
                            incomingCompleted += existing.Completed;
                            incomingTotal += existing.Total;
                            incomingRate += existing.Rate;
                        }

                        if (progress.Units == Units.Bytes)
                        {
                            phaseProgressTotal[progress.Phase] = new TransferProgressBytes((long)incomingCompleted, (long)incomingTotal, incomingRate);
                        }
                        else
                        {
                            phaseProgressTotal[progress.Phase] = new TransferProgressPercentage(incomingCompleted / incomingTotal * 100.0);
                        }
                    }
                }

                foreach (var phaseAggregateProgress in phaseProgressTotal)
                {
                    m_status.UpdatePhaseProgress(phaseAggregateProgress.Key, phaseAggregateProgress.Value);
                }
            }

            m_status.ReportTo(m_progress);
        }
    }

    /// <summary>
    /// Special progress aggregator that can be used to pass notifications in terms of byte-based progress from several transfers to an "overall" progress.
    /// </summary>
    public class TransferProgressByteAggregator : ITransferProgress
    {
        private readonly System.Diagnostics.Stopwatch m_timer;

        private double m_cumulative; // Total bytes from separate transfers that have already completed.

        public double Completed { get; private set; }
        public double Total { get; private set; }
        public double Rate { get; private set; }
        public Units Units => Units.Bytes;

        public TransferProgressByteAggregator(long total)
        {
            Total = total;
            m_timer = new System.Diagnostics.Stopwatch();
        }

        /// <summary>
        /// The stopwatch starts on the first notification, so Rate is the average bytes per second
        /// since then, not the current speed. partialProgress is the current transfer's byte count,
        /// added on top of m_cumulative.
        /// </summary>
        public void NotifyPartialProgress(double partialProgress)
        {
            if (!m_timer.IsRunning)
            {
                m_timer.Start();
            }

            Completed = m_cumulative + partialProgress;
            if (m_timer.Elapsed.TotalSeconds > 0)
            {
                Rate = Completed / m_timer.Elapsed.TotalSeconds;
            }
        }

        /// <summary>
        /// Adds a finished transfer's size, capped at Total. Example: with Total 100 and cumulative
        /// 90, adding 20 leaves 100. Completed is then reset to the cumulative value with no
        /// partial bytes.
        /// </summary>
        public void IncreaseCumulative(long newCumulative)
        {
            m_cumulative += newCumulative;

            if (m_cumulative > Total)
            {
                m_cumulative = (long)Total;
            }

            NotifyPartialProgress(0);
        }

        /// <summary>
        /// Shrinks the expected total, with 0 as the floor, and lowers the cumulative count to
        /// match if it now exceeds the total. Example: Total 100 and cumulative 80, decreased by
        /// 30, give Total 70 and cumulative 70.
        /// </summary>
        public void DecreaseTotal(long newTotal)
        {
            Total -= newTotal;

            if (Total < 0)
            {
                Total = 0;
            }

            if (m_cumulative > Total)
            {
                m_cumulative = (long)Total;
            }

            NotifyPartialProgress(0);
        }
    }
}
