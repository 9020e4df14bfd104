/*
 * Immutable response holding free space, total space and a lock flag. The constructor stores the
 * values as given, with no check that free space is within total space or that either value is
 * non-negative.
 */
namespace Dorleren.Omt.Service.Device
{
    public class WhenSdAttachedResponse
    {
        private readonly long m_freeSpace;
        private readonly long m_totalSpace;
        private readonly bool m_isLocked;

        public WhenSdAttachedResponse(long freeSpace, long totalSpace, bool isLocked)
        {
            m_freeSpace = freeSpace;
            m_totalSpace = totalSpace;
            m_isLocked = isLocked;
        }

        public long FreeSpace
        {
            get { return m_freeSpace; }
        }

        public long TotalSpace
        {
            get { return m_totalSpace; }
        }

        public bool IsLocked
        {
            get { return m_isLocked; }
        }
    }
}
