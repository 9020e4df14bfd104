using System.Runtime.Serialization;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Util.Progress;

namespace Dorleren.Omt.Service.Operation.Progress
{
    /// <summary>
    ///     Reports progress for a distinct phrase. Think of phrase's as atomic operations. For example:
    ///     one might have a phase for coping data from one place to another, another phase for preparing a device to receive new data,
    ///     and another phase for writing data to the device.
    /// </summary>
    [DataContract]
    public class PhaseProgress : IPhaseProgress, ITransferProgress
    {
        /// <summary>
        /// Explicit names and orders fix the serialized contract, so renaming fields does not
        /// change the wire format.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(Phase))]
        private readonly Phase m_phase;
        [DataMember(Order = 1, Name = nameof(Completed))]
        private readonly double m_completed;
        [DataMember(Order = 2, Name = nameof(Total))]
        private readonly double m_total;
        [DataMember(Order = 3, Name = nameof(Units))]
        private readonly Units m_units;
        [DataMember(Order = 4, Name = nameof(Rate))]
        private readonly double m_rate;
        [DataMember(Order = 5, Name = nameof(ContentIdentifier))]
        private string m_contentIdentifier;
        public Phase Phase => m_phase;
        public double Completed => m_completed;
        public double Total => m_total;
        public Units Units => m_units;
        public double Rate => m_rate;
        public string ContentIdentifier => m_contentIdentifier;

        /// <summary>
        /// Copies the transfer values at construction, so later changes to the source progress are
        /// not reflected.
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
}
