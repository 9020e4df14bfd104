/*
 * Tracks the state of one operation for progress reporting: a stack of phases whose top is the
 * current Phase, plus the latest progress per phase. Mutators return the same instance so calls
 * can be chained, as in SetPhase(...).ReportTo(...), and ReportTo sends a read-only wrapper to the
 * listener. Progress entries sit in a ConcurrentDictionary, while the phase stack is a plain
 * LinkedList.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Dorleren.Omt.Util.Progress;
using NLog;

namespace Dorleren.Omt.Service.Operation.Progress
{
    public class OperationStatus : IOperationStatus
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly OperationToken m_operationToken;
        private readonly OperationType m_type;
        private readonly string m_logKey;
        private readonly LinkedList<Phase> m_phases = new LinkedList<Phase>();
        private readonly ConcurrentDictionary<Phase, PhaseProgress> m_phaseProgresses; 

        public OperationToken Token => m_operationToken;
        public OperationType Type => m_type;
        public string LogKey => m_logKey;

        public string DisplayName { get; set; }

        /// <summary>
        /// Returns Phase.None when no phase has been pushed or set.
        /// </summary>
        public Phase Phase
        {
            get
            {
                var top = m_phases.First;
                return top == null ? Phase.None : top.Value;
            }
        }

        public IEnumerable<IPhaseProgress> PhaseProgresses => m_phaseProgresses.Values;

        public bool PreparationComplete { get; set; }

        public bool CanBeCanceled { get; set; }

        public bool IsAutomatic { get; set; }

        public OperationStatus(OperationToken token, OperationType type, string displayName, string logKey = null, bool isAutomatic = false)
        {
            m_operationToken = token;
            m_type = type;
            // When no log key is given, one is built from the type and the token, separated by an
            // underscore.
            m_logKey = logKey ?? $"{type}_{token}";
            DisplayName = displayName;
            m_phaseProgresses = new ConcurrentDictionary<Phase, PhaseProgress>();
            CanBeCanceled = true;
            IsAutomatic = isAutomatic;
        }

        public IOperationStatus AsReadyOnly()
        {
            return new ReadOnlyOperationStatus(this);
        }

        /// <summary>
        /// Each phase goes on top in turn, so PushPhase(A, B) leaves B as the current phase with A
        /// beneath it.
        /// </summary>
        public OperationStatus PushPhase(params Phase[] phases)
        {
            foreach (var phase in phases)
            {
                m_phases.AddFirst(phase);
                Logger.Info($"({LogKey}) Pushed phase: {phase}. Top phase is now {Phase}.");
            }

            return this;
        }

        /// <summary>
        /// Removes the first matching entry wherever it sits in the stack, not only at the top.
        /// Nothing is logged when the phase is absent.
        /// </summary>
        public OperationStatus RemovePhase(Phase phase)
        {
            if (m_phases.Remove(phase))
            {
                Logger.Info($"({LogKey}) Removed phase: {phase}. Top phase is now {Phase}.");
            }

            return this;
        }

        /// <summary>
        /// Discards the whole stack, so the given phase becomes the only one.
        /// </summary>
        public OperationStatus SetPhase(Phase phase)
        {
            m_phases.Clear();
            m_phases.AddFirst(phase);

            Logger.Info($"{LogKey} setting phase to {phase}.");
            return this;
        }

        /// <summary>
        /// Replaces any earlier progress for this phase rather than merging with it, and stores the
        /// optional content id alongside.
        /// </summary>
        public OperationStatus UpdatePhaseProgress(Phase phase, ITransferProgress progress, string contentId = null)
        {
            m_phaseProgresses[phase] = new PhaseProgress(phase, progress, contentId);
            return this;
        }

        /// <summary>
        /// Does nothing when progress is null, so callers may pass an absent listener.
        /// </summary>
        public void ReportTo(IProgress<IOperationStatus> progress)
        {
            if (progress != null)
            {
                Logger.Trace($"{LogKey} Reporting phase {Phase}.");
                progress.Report(AsReadyOnly());
            }
        }
    }
}
