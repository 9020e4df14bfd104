/*
 * Folds an operation status into one progress reading: percent complete, current byte rate, a
 * running average rate and time left. Each UpdateProgressAsync call keeps only the phase
 * progresses of the status's current phase with determinate units. It sums their totals and capped
 * completions, then picks the time-left source in order: none, the live byte rate, a download
 * estimate, or the device's estimated transfer rate. Every property raises PropertyChanged through
 * Set when its value changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Util.Progress;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.Progress
{
    /// <summary>
    /// Sums the phase progresses of an operation's status into one percentage, rate and time left.
    /// When a phase reports no rate yet, the time left comes from the estimation calculator; with
    /// useDeviceTransferRate the device's historical transfer speed is used for copying.
    /// </summary>
    public class StandardProgressAggregator : ObservableObject, IProgressAggregator
    {
        private readonly IOperationEstimationCalculator m_estimationCalculator;
        private readonly IClientDevice m_device;
        private readonly bool m_useDeviceTransferRate;
        private double m_percentComplete;
        private bool m_isIndeterminate = true;
        private TimeSpan m_timeRemaining;
        private double m_rate;
        private Phase m_phase;
        /// <summary>
        /// Sum of every positive byte rate seen over this aggregator's lifetime; a phase change
        /// does not reset it.
        /// </summary>
        private double m_rateSum;

        public StandardProgressAggregator(IOperationEstimationCalculator estimationCalculator, IClientDevice device, bool useDeviceTransferRate = true)
        {
            m_estimationCalculator = estimationCalculator;
            m_device = device;
            m_useDeviceTransferRate = useDeviceTransferRate;
        }

        public double PercentComplete
        {
            get => m_percentComplete;
            private set => Set(ref m_percentComplete, value);
        }

        public bool IsIndeterminate
        {
            get => m_isIndeterminate;
            private set => Set(ref m_isIndeterminate, value);
        }

        public TimeSpan TimeRemaining
        {
            get => m_timeRemaining;
            private set => Set(ref m_timeRemaining, value);
        }

        public double Rate
        {
            get => m_rate;
            private set => Set(ref m_rate, value);
        }

        public Phase Phase
        {
            get => m_phase;
            private set => Set(ref m_phase, value);
        }

        /// <summary>The number of non-zero rates that the average is taken over.</summary>
        public int NumberOfTransferRateSamples { get; private set; }

        /// <summary>
        /// Averages only the positive rates; for example, samples of 100 and 300 give 200, and
        /// calls that report a zero rate do not lower it.
        /// </summary>
        public double AverageTransferRate => NumberOfTransferRateSamples == 0 ? 0 : m_rateSum / NumberOfTransferRateSamples;

        public async Task UpdateProgressAsync(IOperationStatus operationStatus)
        {
            // A null status leaves every property at its previous value.
            if (operationStatus == null)
            {
                return;
            }

            Phase = operationStatus.Phase;
            // A null progress list counts as empty, which then makes the reading indeterminate.
            var progresses = (operationStatus.PhaseProgresses ?? Enumerable.Empty<IPhaseProgress>())
                .Where(p => p.Phase == operationStatus.Phase && p.Units != Units.Indeterminate)
                .ToList();
            var total = progresses.Sum(p => p.Total);
            // Capping each Completed at its own Total keeps one phase from inflating the sum: 150
            // of 100 and 0 of 100 count as 100 of 200, so 50 percent.
            var completed = progresses.Sum(p => Math.Min(p.Completed, p.Total));

            IsIndeterminate = total <= 0;
            // Min keeps the percentage at or below 100.
            PercentComplete = IsIndeterminate ? 0 : Math.Min(100, completed * 100 / total);

            // Only byte-based progresses contribute to the rate; progresses counted in other units
            // add nothing.
            var rate = progresses.Where(p => p.Units == Units.Bytes).Sum(p => p.Rate);
            Rate = rate;
            if (rate > 0)
            {
                m_rateSum += rate;
                NumberOfTransferRateSamples++;
                RaisePropertyChanged(nameof(AverageTransferRate));
            }

            // Max keeps the remaining amount from going negative before it is divided by a rate.
            var remaining = (long)Math.Max(0, total - completed);
            // Time left is zero whenever there is no total, or when no progress is counted in
            // bytes.
            if (IsIndeterminate || progresses.All(p => p.Units != Units.Bytes))
            {
                TimeRemaining = TimeSpan.Zero;
            }
            else if (rate > 0)
            {
                // For example, 1,000,000 bytes remaining at 250,000 bytes per second gives 4
                // seconds.
                TimeRemaining = TimeSpan.FromSeconds(remaining / rate);
            }
            else if (Phase == Phase.Downloading && m_estimationCalculator != null)
            {
                // While downloading with no live rate, the remaining amount is handed to the
                // estimation calculator.
                TimeRemaining = await m_estimationCalculator.GetDownloadEstimationAsync(remaining);
            }
            else if (m_useDeviceTransferRate && m_device != null && m_estimationCalculator != null)
            {
                // When none of the branches above applies and the device fallback is off or lacks
                // a device or calculator, TimeRemaining keeps its previous value.
                var deviceRate = m_estimationCalculator.GetEstimatedTransferRate(m_device);
                TimeRemaining = deviceRate > 0 ? TimeSpan.FromSeconds(remaining / deviceRate) : TimeSpan.Zero;
            }
        }
    }
}
