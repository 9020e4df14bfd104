/*
 * Immutable pair of an unsigned unit id and an integer source code, both fixed by the constructor
 * and exposed only through read-only properties.
 */
namespace Dorleren.Omt.Express.Util
{
    /// <summary>
    /// Simple single-instance arg holder
    /// </summary>
    public class LaunchMessage
    {
        private readonly uint m_unitId;
        private readonly int m_source;

        public uint UnitId
        {
            get { return m_unitId; }
        }

        public int Source
        {
            get { return m_source; }
        }

        public LaunchMessage(uint unitId, int source)
        {
            m_unitId = unitId;
            m_source = source;
        }
    }
}
