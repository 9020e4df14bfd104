/*
 * Returns a jagged boolean schedule and a start-of-week offset as given, unvalidated; the array
 * reference is shared, not copied.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadScheduleResponse
    {
        private readonly bool[][] m_schedule;
        public bool[][] Schedule { get { return m_schedule; } }

        private readonly int m_startOfWeekOffset;
        public int StartOfWeekOffset { get { return m_startOfWeekOffset; } }

        public DownloadScheduleResponse(bool[][] schedule, int startOfWeekOffset)
        {
            m_schedule = schedule;
            m_startOfWeekOffset = startOfWeekOffset;
        }
    }
}
