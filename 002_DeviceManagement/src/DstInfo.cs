/*
 * Reads the local time zone's adjustment rules, picks the one whose date range contains the
 * current moment, and returns its daylight delta and its start and end transitions as second
 * counts from GetDorlerenTime, or null when no rule covers now. GetTransitionDate turns each
 * transition rule into a concrete date in the current or following year.
 */
using System;
using System.Globalization;
using static System.TimeZoneInfo;

namespace DeviceManagement
{
    /// <summary>
    /// Daylight-saving data for the device clock: the daylight delta in 15-minute steps and both
    /// transition times as converted by GetDorlerenTime.
    /// </summary>
    internal class DstInfo
    {
        private DstInfo(sbyte adjustment, uint startTime, uint endTime)
        {
            this.Adjustment = adjustment;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        public sbyte Adjustment { get; }

        public uint StartTime { get; }

        public uint EndTime { get; }

        public static DstInfo GetDaylightSavingsAdjustment()
        {
            var now = DateTime.Now;
            var adjustmentRules = Local.GetAdjustmentRules();

            foreach (var rule in adjustmentRules)
            {
                if (rule.DateStart < now && rule.DateEnd > now)
                {
                    DateTime dstStartTime = GetTransitionDate(rule.DaylightTransitionStart);
                    DateTime dstEndTime = GetTransitionDate(rule.DaylightTransitionEnd);

                    // The delta is counted in quarter hours, so a 60-minute delta gives 4.
                    sbyte adjustment = (sbyte)((int)rule.DaylightDelta.TotalMinutes / 15);
                    uint startTime = Convert.ToUInt32(dstStartTime.GetDorlerenTime().TotalSeconds);
                    uint endTime = Convert.ToUInt32(dstEndTime.GetDorlerenTime().TotalSeconds);

                    // The end time is moved back by the full delta, for example 3600 seconds for a
                    // one-hour delta.
                    endTime -= (uint)rule.DaylightDelta.TotalSeconds;

                    return new DstInfo(adjustment, startTime, endTime);
                }
            }

            return null;
        }

        private static DateTime GetTransitionDate(TransitionTime transition)
        {
            var time = DateTime.Now;
            // A transition month that has already passed rolls over to next year: in November a
            // March transition falls in the following year, while in the transition month itself
            // the current year is kept.
            int year = (time.Month <= transition.Month) ? time.Year : time.Year + 1;

            if (transition.IsFixedDateRule)
            {
                return new DateTime(year, transition.Month, transition.Day, transition.TimeOfDay.Hour, transition.TimeOfDay.Minute, transition.TimeOfDay.Second);
            }

            var calendar = CultureInfo.CurrentCulture.Calendar;

            // First day of the requested week: week 1 starts on day 1, week 2 on day 8, and week 5
            // on day 29.
            int startOfWeek = (transition.Week * 7) - 6;
            int dayOfWeek = (int)calendar.GetDayOfWeek(new DateTime(year, transition.Month, 1)); // day of week for the 1st of the transition month
            int transitionDay;
            int changeDayOfWeek = (int)transition.DayOfWeek;

            // Steps forward from startOfWeek to the wanted weekday: if the 1st is a Wednesday (3)
            // and the change falls on Sunday (0) in week 2, 8 + (7 - 3 + 0) gives the 12th.
            if (dayOfWeek <= changeDayOfWeek)
            {
                transitionDay = startOfWeek + (changeDayOfWeek - dayOfWeek);
            }
            else
            {
                transitionDay = startOfWeek + (7 - dayOfWeek + changeDayOfWeek);
            }

            // Week 5 means the last occurrence, so a day past the end of the month is pulled back
            // one week.
            if (transitionDay > calendar.GetDaysInMonth(year, transition.Month))
            {
                transitionDay -= 7;
            }

            return new DateTime(year, transition.Month, transitionDay, transition.TimeOfDay.Hour, transition.TimeOfDay.Minute, transition.TimeOfDay.Second);
        }
    }
}
