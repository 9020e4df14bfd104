/*
 * Holds an immutable, serializable snapshot of an operation's status, copied either from separate
 * values or from another IOperationStatus such as a live aggregator. Each constructor copies the
 * phase progress sequence into a private list when it runs, so later changes to the source do not
 * reach the snapshot. The data contract members carry explicit orders and names that match the
 * public properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Progress
{
    /// <summary>
    /// KnownType is needed because the list is declared as IPhaseProgress, and the data contract
    /// serializer must be told the concrete PhaseProgress type it will meet at runtime.
    /// </summary>
    [DataContract, KnownType(typeof(PhaseProgress))]
    public class ReadOnlyOperationStatus : IOperationStatus
    {
        [DataMember(Order = 0, Name = nameof(OperationToken))]
        private readonly OperationToken m_operationToken;
        [DataMember(Order = 1, Name = nameof(Type))]
        private readonly OperationType m_type;
        [DataMember(Order = 2, Name = nameof(LogKey))]
        private readonly string m_logKey;
        [DataMember(Order = 3, Name = nameof(DisplayName))]
        private readonly string m_displayName;
        [DataMember(Order = 4, Name = nameof(Phase))]
        private readonly Phase m_phase;
        [DataMember(Order = 5, Name = nameof(PhaseProgresses))]
        private readonly List<IPhaseProgress> m_phaseProgresses;
        [DataMember(Order = 6, Name = nameof(CanBeCanceled))]
        private readonly bool m_canBeCanceled;
        [DataMember(Order = 7, Name = nameof(PreparationComplete))]
        private readonly bool m_preparationComplete;
        [DataMember(Order = 8, Name = nameof(IsAutomatic))]
        private readonly bool m_isAutomatic;

        public OperationToken Token => m_operationToken;
        public OperationType Type => m_type;
        public string LogKey => m_logKey;
        public string DisplayName => m_displayName;
        public Phase Phase => m_phase;
        /// <summary>
        /// AsReadOnly returns a wrapper, so callers cannot cast the result back to a list and
        /// change the stored progresses.
        /// </summary>
        public IEnumerable<IPhaseProgress> PhaseProgresses => m_phaseProgresses.AsReadOnly();
        public bool CanBeCanceled => m_canBeCanceled;
        public bool PreparationComplete => m_preparationComplete;
        public bool IsAutomatic => m_isAutomatic;


        public ReadOnlyOperationStatus(OperationToken token, OperationType type, string logKey, string displayName, Phase phase,
            IEnumerable<IPhaseProgress> phaseProgresses, bool canBeCanceled, bool preparationComplete, bool isAutomatic)
        {
            m_operationToken = token;
            m_type = type;
            m_logKey = logKey;
            m_displayName = displayName;
            m_phase = phase;
            // ToList materializes the sequence at this point; a null sequence makes ToList throw
            // ArgumentNullException.
            m_phaseProgresses = phaseProgresses.ToList();
            m_canBeCanceled = canBeCanceled;
            m_preparationComplete = preparationComplete;
            m_isAutomatic = isAutomatic;
        }

        /// <summary>
        /// Copies every interface property of the other status and reads its PhaseProgresses only
        /// once.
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
