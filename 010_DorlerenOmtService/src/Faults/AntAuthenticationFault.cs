namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown when we attempt to authenticate ANT with a device that has not been explicitly paired
    /// with the user account for this OmtClient session.  It is effectively a request for consent to authenticate this device
    /// to the OMT ANT server.  The client will be asked to show a prompt that the device is not paired and may prompt the user
    /// to retry the operation after pairing.
    /// </summary>
    public class AntAuthenticationFault
    {
        /// <summary>
        /// Identifies the device the fault is about; the value is stored as given with no range
        /// check.
        /// </summary>
        private readonly long m_unitId;

        public long UnitId { get { return m_unitId; } }
        public AntAuthenticationFault(long unitId)
        {
            m_unitId = unitId;
        }
    }
}
