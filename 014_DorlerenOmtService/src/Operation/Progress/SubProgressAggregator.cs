/*
 * Collects live progress for one operation, either per whole phase or per phase of several keyed
 * sub-tasks, and merges it into one progress entry per phase. Callers set phases and push progress
 * through the chained Set and Update methods, which may run on different threads because the
 * stores are concurrent dictionaries. Readers get the merged view through Phase and
 * PhaseProgresses. ReportTo hands a ReadOnlyOperationStatus snapshot of that view to an IProgress
 * consumer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Progress
{
    public class SubProgressAggregator : IOperationStatus
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private Phase m_phase;
        private readonly ConcurrentDictionary<Phase, PhaseProgress> m_phaseProgresses;
        private readonly ConcurrentDictionary<string, Phase> m_subPhases;
        private readonly ConcurrentDictionary<Tuple<string, Phase>, PhaseProgress> m_subPhaseProgresses;

        public OperationToken Token { get; }
        public OperationType Type { get; }
        public string LogKey { get; }
        public string DisplayName { get; }

        /// <summary>
        /// An explicitly set phase wins; after SetSubPhase resets it to None, the phase is the
        /// lowest enum value among all sub-task phases, or None when there are none.
        /// </summary>
        public Phase Phase {
            get
            {
                if (m_phase != Phase.None)
                {
                    return m_phase;
                }
                var phases = m_subPhases.Values.ToList();
                if (!phases.Any())
                {
                    return Phase.None;
                }
                return phases.Min();
            }
            
        }
        public IEnumerable<IPhaseProgress> PhaseProgresses
        {
            get
            {
                var phaseProgressesByPhase = new Dictionary<Phase, List<PhaseProgress>>();
                foreach (var progress in m_subPhaseProgresses.Values.ToList())
                {
                    if (!phaseProgressesByPhase.ContainsKey(progress.Phase))
                    {
                        phaseProgressesByPhase[progress.Phase] = new List<PhaseProgress>();
                    }
                    phaseProgressesByPhase[progress.Phase].Add(progress);
                }

                // Whole-phase entries replace any grouped sub-task entries for the same phase
                // rather than adding to them.
                foreach (var progress in m_phaseProgresses)
                {
                    phaseProgressesByPhase[progress.Key] = new List<PhaseProgress> { progress.Value };
                }

                var phaseProgresses = new List<PhaseProgress>();
                foreach (var kvPair in phaseProgressesByPhase)
                {
                    // Sums are truncated to long. Example: sub-tasks at 30 of 100 and 50 of 80 in
                    // one phase give completed 80 and total 180.
                    var completed = (long)kvPair.Value.Sum(x => x.Completed);
                    var total = (long)kvPair.Value.Sum(x => x.Total);
                    // Total is raised to completed so the merged entry never reports more than 100
                    // percent done.
                    if (completed > total)
                    {
                        total = completed;
                    }
                    // Averages only positive rates, and DefaultIfEmpty yields 0 when none are
                    // positive; rates 10 and 0 average to 10 rather than 5.
                    var avgRate = kvPair.Value.Where(x => x.Rate > 0).Select(x => x.Rate).DefaultIfEmpty().Average();
                    phaseProgresses.Add(new PhaseProgress(kvPair.Key, new TransferProgressBytes(completed, total, avgRate)));

                }
                return phaseProgresses;
            }
        }

        public bool CanBeCanceled { get; set; }
        public bool PreparationComplete { get; set; }
        public bool IsAutomatic { get; }

        public SubProgressAggregator(OperationToken token, OperationType type, string displayName, string logKey = null, bool isAutomatic = false)
        {
            Token = token;
            Type = type;
            DisplayName = displayName;
            // Without a given key, the log key is the type and the token joined by an underscore.
            LogKey = logKey ?? $"{type}_{token}";
            IsAutomatic = isAutomatic;
            m_phaseProgresses = new ConcurrentDictionary<Phase, PhaseProgress>();
            m_subPhases = new ConcurrentDictionary<string, Phase>();
            m_subPhaseProgresses = new ConcurrentDictionary<Tuple<string, Phase>, PhaseProgress>();
        }

        public SubProgressAggregator SetPhase(Phase phase)
        {
            m_phase = phase;
            Logger.Info($"{LogKey} setting phase to {phase}.");
            return this;
        }

        public SubProgressAggregator SetSubPhase(string key, Phase phase)
        {
            m_phase = Phase.None;
            m_subPhases[key] = phase;
            Logger.Info($"{LogKey} setting phase to {phase}.");
            return this;
        }

        public SubProgressAggregator UpdatePhaseProgress(Phase phase, ITransferProgress progress)
        {
            m_phaseProgresses[phase] = new PhaseProgress(phase, progress);
            return this;
        }

        public SubProgressAggregator UpdateSubPhaseProgress(string key, Phase phase, ITransferProgress progress)
        {
            // Drops any whole-phase entry for this phase, since that entry would otherwise
            // override the sub-task entries when PhaseProgresses merges them.
            m_phaseProgresses.TryRemove(phase, out var phaseProgress);
            // An existing entry is kept unless the new Completed is strictly greater, so progress
            // for a key and phase does not move backwards.
            m_subPhaseProgresses.AddOrUpdate(new Tuple<string, Phase>(key, phase), new PhaseProgress(phase, progress),
                (oldkey, oldProgress) => !(oldProgress.Completed < progress.Completed) ? oldProgress : new PhaseProgress(phase, progress));
            return this;
        }

        public void ReportTo(IProgress<IOperationStatus> progress)
        {
            if (progress != null)
            {
                Logger.Trace($"{LogKey} Reporting phase {Phase}.");
                progress.Report(new ReadOnlyOperationStatus(this));
            }
        }
    }
}
