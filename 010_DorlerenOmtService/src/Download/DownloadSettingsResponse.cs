/*
 * Immutable snapshot of the download settings: a weekly schedule grid, the start-of-week offset
 * and the download folder. The constructor validates all three before storing any of them and
 * throws on the first bad one.
 */
using System;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadSettingsResponse
    {
        private readonly bool[][] m_schedule;
        private readonly int m_startOfWeekOffset;
        private readonly string m_downloadPath;
        public bool[][] Schedule 
        {
            get { return m_schedule; }
        }

        /// <summary>
        /// which day of the schedule is the first day of the week. 0=user match, 1=Monday, 2=Tuesday, etc.
        /// </summary>
        public int StartOfWeekOffset
        {
            get { return m_startOfWeekOffset; }
        }

        public string DownloadPath
        {
            get { return m_downloadPath; }
        }

        public DownloadSettingsResponse(bool[][] schedule, int startOfWeekOffset, string downloadPath)
        {
            if (schedule == null)
            {
                throw new ArgumentNullException(nameof(schedule));
            }

            // The grid needs seven rows, and a non-null first row must hold 24 entries. A 7-by-24
            // array passes.
            if (schedule.Length != 7 || (schedule[0] != null && schedule[0].Length != 24))
            {
                throw new ArgumentException("schedule must be 7x24");
            }

            // Values 0 through 7 are accepted, matching the comment's listing by day.
            if (startOfWeekOffset < 0 || startOfWeekOffset > 7)
            {
                throw new ArgumentException("invalid start of week");
            }

            // A null, empty or whitespace download path throws an ArgumentException that names
            // downloadPath.
            if (string.IsNullOrWhiteSpace(downloadPath))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(downloadPath));
            }

            // The schedule array is stored by reference, so later changes by its owner show
            // through Schedule.
            m_schedule = schedule;
            m_startOfWeekOffset = startOfWeekOffset;
            m_downloadPath = downloadPath;
        }
    }
}
