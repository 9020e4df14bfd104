using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    public class DateUtilities
    {
        public static readonly DateTime StartOfUnixEpoch = new DateTime(1970, 1, 1);

        /// <summary>
        /// Converts Unix seconds to a DateTime. The Kind is Unspecified, and callers treat the
        /// value as UTC.
        /// </summary>
        public static DateTime GetUnixDateFromLong(long value)
        {
            return StartOfUnixEpoch.AddSeconds((double)value);
        }

        public static long? GetLongFromUnixDate(DateTime? date)
        {
            if (date == null)
            {
                return null;
            }

            // Rounds the seconds to the nearest whole number. A date before 1970 gives a negative
            // value.
            return Convert.ToInt64((date.Value - StartOfUnixEpoch).TotalSeconds);
        }
    }

    /// <summary>
    /// An attached property that copies a list of ranges into a DatePicker's BlackoutDates.
    /// </summary>
    public class BlackOutDatesAdapter
    {
        //First we register the attached property BlackOutDates           
        public static readonly DependencyProperty BlackOutDatesProperty =
           DependencyProperty.RegisterAttached("BlackOutDates", typeof(List<CalendarDateRange>), typeof(BlackOutDatesAdapter),
           new PropertyMetadata(null, OnBlackOutDatesChanged));

        //Getter for the BlackOutDates property                    
        public static List<CalendarDateRange> GetBlackOutDates(DependencyObject obj)
        {
            return (List<CalendarDateRange>)obj.GetValue(BlackOutDatesProperty);
        }

        //Setter of the BlackOutDates property                   
        public static void SetBlackOutDates(DependencyObject obj, List<CalendarDateRange> value)
        {
            obj.SetValue(BlackOutDatesProperty, value);
        }

        /// <summary>
        /// New ranges are added without removing earlier ones, so replacing the list accumulates
        /// ranges. On a non-DatePicker the change is ignored, and a null list adds nothing.
        /// </summary>
        private static void OnBlackOutDatesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DatePicker picker = sender as DatePicker;
            if (picker != null)
            {
                //First convert the NewValue into an IEnumerable<CalendarDateRange>
                //so we can itterate through it
                IEnumerable<CalendarDateRange> list = (List<CalendarDateRange>)e.NewValue;
                foreach (var obj in list ?? Enumerable.Empty<CalendarDateRange>())
                {
                    //Add all the Single Dates and DateRanges
                    //in the NewValue to the BlackoutDates  
                    // of the DatePicker
                    picker.BlackoutDates.Add(obj);
                }
            }
        }
    }
}
