/*
 * Takes snapshots of operation progress to return to clients. PhaseProgress copies the completed,
 * total, rate and units values from a transfer-progress source at one moment and tags them with a
 * phase and an optional content identifier. ReadOnlyOperationStatus copies every field of an
 * operation status, including its phase progresses, either from separate values or from another
 * IOperationStatus. The list of phases is copied, but its elements are shared references, and all
 * state sits in private serialized fields with getters only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Operation.Progress
{
    [DataContract]
    public class PhaseProgress : IPhaseProgress, ITransferProgress
    {
        [DataMember(Order = 0, Name = "Phase")]
        private readonly Phase m_phase;

        [DataMember(Order = 1, Name = "Completed")]
        private readonly double m_completed;

        [DataMember(Order = 2, Name = "Total")]
        private readonly double m_total;

        [DataMember(Order = 3, Name = "Units")]
        private readonly Units m_units;

        [DataMember(Order = 4, Name = "Rate")]
        private readonly double m_rate;

        /// <summary>
        /// Unlike the other fields, this one is not readonly, although the class assigns it only in
        /// the constructor.
        /// </summary>
        [DataMember(Order = 5, Name = "ContentIdentifier")]
        private string m_contentIdentifier;

        public Phase Phase
        {
            get { return m_phase; }
        }

        public double Completed
        {
            get { return m_completed; }
        }

        public double Total
        {
            get { return m_total; }
        }

        public Units Units
        {
            get { return m_units; }
        }

        public double Rate
        {
            get { return m_rate; }
        }

        public string ContentIdentifier
        {
            get { return m_contentIdentifier; }
        }

        /// <summary>
        /// Reads the four values from progress once, so later updates to the source are not
        /// reflected, and progress must not be null. For example, a source that reports 512 of 2048
        /// at rate 128 gives Completed 512, Total 2048 and Rate 128, in the source's units.
        /// </summary>
        public PhaseProgress(Phase phase, ITransferProgress progress, string contentIdentifier = null)
        {
            m_phase = phase;
            m_completed = progress.Completed;
            m_total = progress.Total;
            m_rate = progress.Rate;
            m_units = progress.Units;
            m_contentIdentifier = contentIdentifier;
        }
    }

    /// <summary>
    /// PhaseProgress is registered because the phase list is typed as IPhaseProgress; any other
    /// implementation placed in that list would also need registering.
    /// </summary>
    [DataContract]
    [KnownType(typeof(PhaseProgress))]
    public class ReadOnlyOperationStatus : IOperationStatus
    {
        [DataMember(Order = 0, Name = "OperationToken")]
        private readonly OperationToken m_operationToken;

        [DataMember(Order = 1, Name = "Type")]
        private readonly OperationType m_type;

        [DataMember(Order = 2, Name = "LogKey")]
        private readonly string m_logKey;

        [DataMember(Order = 3, Name = "DisplayName")]
        private readonly string m_displayName;

        [DataMember(Order = 4, Name = "Phase")]
        private readonly Phase m_phase;

        [DataMember(Order = 5, Name = "PhaseProgresses")]
        private readonly List<IPhaseProgress> m_phaseProgresses;

        [DataMember(Order = 6, Name = "CanBeCanceled")]
        private readonly bool m_canBeCanceled;

        [DataMember(Order = 7, Name = "PreparationComplete")]
        private readonly bool m_preparationComplete;

        [DataMember(Order = 8, Name = "IsAutomatic")]
        private readonly bool m_isAutomatic;

        public OperationToken Token
        {
            get { return m_operationToken; }
        }

        public OperationType Type
        {
            get { return m_type; }
        }

        public string LogKey
        {
            get { return m_logKey; }
        }

        public string DisplayName
        {
            get { return m_displayName; }
        }

        public Phase Phase
        {
            get { return m_phase; }
        }

        public IEnumerable<IPhaseProgress> PhaseProgresses
        {
            // Returns a read-only wrapper over the stored list, so callers cannot add or remove
            // phases.
            get { return m_phaseProgresses.AsReadOnly(); }
        }

        public bool CanBeCanceled
        {
            get { return m_canBeCanceled; }
        }

        public bool PreparationComplete
        {
            get { return m_preparationComplete; }
        }

        public bool IsAutomatic
        {
            get { return m_isAutomatic; }
        }

        public ReadOnlyOperationStatus(OperationToken token, OperationType type, string logKey, string displayName,
            Phase phase, IEnumerable<IPhaseProgress> phaseProgresses, bool canBeCanceled,
            bool preparationComplete, bool isAutomatic)
        {
            m_operationToken = token;
            m_type = type;
            m_logKey = logKey;
            m_displayName = displayName;
            m_phase = phase;
            // ToList copies the sequence, so the status keeps the phases present at construction;
            // a null phaseProgresses throws ArgumentNullException.
            m_phaseProgresses = phaseProgresses.ToList();
            m_canBeCanceled = canBeCanceled;
            m_preparationComplete = preparationComplete;
            m_isAutomatic = isAutomatic;
        }

        /// <summary>
        /// Copies another status field by field into a serializable snapshot; both other and its
        /// PhaseProgresses must not be null.
        /// </summary>
        public ReadOnlyOperationStatus(IOperationStatus other)
        {
            m_operationToken = other.Token;
            m_type = other.Type;
            m_logKey = other.LogKey;
            m_displayName = other.DisplayName;
            m_phase = other.Phase;
            m_phaseProgresses = other.PhaseProgresses.ToList();
            m_canBeCanceled = other.CanBeCanceled;
            m_preparationComplete = other.PreparationComplete;
            m_isAutomatic = other.IsAutomatic;
        }
    }
}
