/*
 * Maps a weekly background download schedule, one integer bit mask per day, to preset options and
 * back. Choosing a preset through SelectedOption rewrites every day's mask. GetScheduleOption
 * works the other way, naming the preset that the current masks match, or Custom when none does.
 * Schedule is loaded from the application settings and written back by SaveSettingsAsync.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Settings;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Settings
{
    public class ScheduleViewModel : ViewModelBase, ISettingsPage
    {
        private ScheduleOptions m_selectedOption;

        public Dictionary<DayOfWeek, int> Schedule { get; }

        public string FirstDisplayedHour
        {
            get
            {
                // A short time pattern containing H means a 24-hour clock, so the axis labels read
                // 0, 6, 12, 18; a pattern like h:mm tt gives 12, 6, 12, 6.
                return CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern.Contains("H") ? "0" : "12";
            }
        }

        public string SecondDisplayedHour => "6";

        public string ThirdDisplayedHour => "12";

        public string FourthDisplayedHour
        {
            get
            {
                return CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern.Contains("H") ? "18" : "6";
            }
        }

        public string OvernightOption
        {
            get
            {
                DateTime nightEnd = new DateTime(1, 1, 1, 5, 0, 0);
                DateTime nightBegin = new DateTime(1, 1, 1, 22, 0, 0);
               // The date part is only a carrier; ToShortTimeString formats the times in the
               // current culture, for example 10:00 PM and 5:00 AM, passing the start time first.
               return string.Format(Resources.OvernightFormat, nightBegin.ToShortTimeString(), nightEnd.ToShortTimeString());
            }
        }

        public ScheduleOptions SelectedOption
        {
            get { return m_selectedOption; }
            set
            {
                // Set returns false for an unchanged value, so reselecting the current option
                // leaves the masks alone; Custom likewise keeps hand-edited masks.
                if(!Set(ref m_selectedOption, value))
                {
                    return;
                }

                if (value == ScheduleOptions.Custom)
                {
                    return;
                }

                // 0xFFFFFF sets the low 24 bits and 0xC0001F sets bits 0 to 4 and 22 to 23.
                // Anytime and Overnight apply to all seven days, Weekends and Weekdays fill their
                // own days and zero the others, and any other option zeroes every day.
                foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                    Schedule[day] = value == ScheduleOptions.Anytime ? 0xFFFFFF :
                                    value == ScheduleOptions.Overnight ? 0xC0001F :
                                    value == ScheduleOptions.Weekends && (day == DayOfWeek.Sunday || day == DayOfWeek.Saturday) ? 0xFFFFFF :
                                    value == ScheduleOptions.Weekdays && !(day == DayOfWeek.Sunday || day == DayOfWeek.Saturday) ? 0xFFFFFF : 0x0;

                // The dictionary is edited in place, so the view must be told explicitly that
                // Schedule changed.
                RaisePropertyChanged(nameof(Schedule));
            }
        }

        public string Title => Resources.Schedule;

        public DayOfWeek[] LocalizedWeek { get; }

        public ScheduleViewModel()
        {
            int firstDayOfWeek = (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
            // Rotates the week to start at the culture's first day: with Monday (1), the range 1
            // to 7 taken modulo 7 gives Monday through Saturday, then Sunday.
            LocalizedWeek = Enumerable.Range(firstDayOfWeek, 7).Select(i => (DayOfWeek)(i % 7)).ToArray();

            var applicationSettings = ApplicationSettings.Get();
            Schedule = applicationSettings.BackgroundDownloadSchedule;
            m_selectedOption = GetScheduleOption();
        }

        public void UpdateSelectedScheduleOption()
        {
            // Re-derives the option from the current masks and notifies the view; the setter is
            // not used because it pushes an option into the masks rather than reading them.
            m_selectedOption = GetScheduleOption();
            RaisePropertyChanged(nameof(SelectedOption));
        }

        public async Task SaveSettingsAsync()
        {
            var applicationSettings = ApplicationSettings.Get();
            applicationSettings.BackgroundDownloadSchedule = Schedule;
            applicationSettings.Save();
        }

        private ScheduleOptions GetScheduleOption()
        {
            // Starts with every option as a candidate and removes each one that some day
            // contradicts; Custom is never removed inside the loop.
            HashSet<ScheduleOptions> scheduleOptions = Enum.GetValues(typeof(ScheduleOptions)).OfType<ScheduleOptions>().ToHashSet();

            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                // A day that is not fully set rules out Anytime, and it also rules out Weekends on
                // Saturday or Sunday and Weekdays on the other days.
                if (Schedule[day] != 0xFFFFFF)
                {
                    scheduleOptions.Remove(ScheduleOptions.Anytime);
                    if (day == DayOfWeek.Sunday || day == DayOfWeek.Saturday)
                    {
                        scheduleOptions.Remove(ScheduleOptions.Weekends);
                    }
                    else
                    {
                        scheduleOptions.Remove(ScheduleOptions.Weekdays);
                    }
                }

                if (Schedule[day] != 0xC0001F)
                {
                    scheduleOptions.Remove(ScheduleOptions.Overnight);
                }

                // A nonzero day rules out Never, along with the preset that wants that day empty.
                if (Schedule[day] != 0x0)
                {
                    scheduleOptions.Remove(ScheduleOptions.Never);
                    if (day == DayOfWeek.Sunday || day == DayOfWeek.Saturday)
                    {
                        scheduleOptions.Remove(ScheduleOptions.Weekdays);
                    }
                    else
                    {
                        scheduleOptions.Remove(ScheduleOptions.Weekends);
                    }
                }
            }

            // Two survivors mean one preset plus Custom, so the preset wins. For example, full
            // masks on Saturday and Sunday with zero elsewhere leave Weekends and Custom, which
            // gives Weekends.
            if (scheduleOptions.Count == 2)
                scheduleOptions.Remove(ScheduleOptions.Custom);

            // Single throws unless exactly one candidate remains; Schedule must also hold all
            // seven days, or the indexer throws earlier.
            return scheduleOptions.Single();
        }
    }
}
