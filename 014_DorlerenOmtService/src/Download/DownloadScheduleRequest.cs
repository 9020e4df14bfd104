/*
 * Carries a jagged boolean schedule and a start-of-week offset unvalidated; the array is shared
 * with the caller, not copied.
 */
namespace Dorleren.Omt.Service.Download
{
    public class DownloadScheduleRequest
    {
        private readonly bool[][] m_schedule;
        public bool[][] Schedule { get { return m_schedule; } }

        private readonly int m_startOfWeekOffset;
        public int StartOfWeekOffset { get { return m_startOfWeekOffset; } }

        public DownloadScheduleRequest(bool[][] schedule, int startOfWeekOffset)
        {
            m_schedule = schedule;
            m_startOfWeekOffset = startOfWeekOffset;
        }
    }
}
