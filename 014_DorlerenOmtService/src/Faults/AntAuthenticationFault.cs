/*
 * A fault payload carrying a single long unit id, set once in the constructor and exposed
 * read-only.
 */
namespace Dorleren.Omt.Service.Faults
{
    public class AntAuthenticationFault
    {
        private readonly long m_unitId;

        public long UnitId
        {
            get { return m_unitId; }
        }

        public AntAuthenticationFault(long unitId)
        {
            m_unitId = unitId;
        }
    }
}
