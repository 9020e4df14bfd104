using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Download
{
    [DataContract]
    public class DownloadScheduleRequest
    {
        [DataMember(Order = 0, Name = "Schedule")]
        private readonly bool[][] m_schedule;
        [DataMember(Order = 1, Name = "StartOfWeekOffset")]
        private readonly int m_startOfWeekOffset;

        public bool[][] Schedule
        {
            get { return m_schedule; }
        }

        /// <summary>
        /// indicates which day of the schedule is the first day of the week. 0=user match, 1=Monday, 2=Tuesday, etc.
        /// </summary>
        public int StartOfWeekOffset
        {
            get { return m_startOfWeekOffset; }
        }

        /// <summary>
        /// Schedule and offset are stored without checks, unlike in DownloadSettingsResponse.
        /// </summary>
        public DownloadScheduleRequest(bool[][] schedule, int startOfWeekOffset)
        {
            m_schedule = schedule;
            m_startOfWeekOffset = startOfWeekOffset;
        }
    }
}
