/*
 * Converts between the JSON strings used for fitness profile fields and the matching enum values,
 * using one static dictionary per enum. The Create methods look a string up directly and return
 * the enum's Unknown member for null. The ToJsonString extensions scan the same dictionary for the
 * first entry holding the given value, so both directions share one table and round-trip:
 * "statute_uk" gives StatuteUK, and StatuteUK gives back "statute_uk".
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Express.Models
{
    public static class CoreConnectDataExtensions
    {
        #region Data dictionaries

        /// <summary>
        /// Keys use the default case-sensitive ordinal string comparer, so "Metric" would not
        /// match; "statute_us" maps to the member named Statute.
        /// </summary>
        private static readonly Dictionary<string, WellnessUnitPreference> s_jsonToUnitPreference = new Dictionary<string, WellnessUnitPreference>
        {
            { "metric", WellnessUnitPreference.Metric },
            { "statute_uk", WellnessUnitPreference.StatuteUK },
            { "statute_us", WellnessUnitPreference.Statute },
        };
        private static readonly Dictionary<string, WellnessTimeFormat> s_jsonToTimeFormat = new Dictionary<string, WellnessTimeFormat>
        {
            { "time_twelve_hr", WellnessTimeFormat.Twelve },
            { "time_twenty_four_hr", WellnessTimeFormat.TwentyFour },
        };
        private static readonly Dictionary<string, ConnectGender> s_jsonToGender = new Dictionary<string, ConnectGender>
        {
            { "MALE", ConnectGender.Male },
            { "FEMALE", ConnectGender.Female },
        };
        private static readonly Dictionary<string, ConnectHandedness> s_jsonToHandedness = new Dictionary<string, ConnectHandedness>
        {
            { "RIGHT", ConnectHandedness.Right },
            { "LEFT", ConnectHandedness.Left },
        };

        #endregion

        #region Enumeration conversion

        /// <summary>
        /// Null gives Unknown explicitly. Any other unrecognised string leaves TryGetValue's out
        /// value at the enum default, the member whose value is zero, and that is what is returned.
        /// </summary>
        public static WellnessUnitPreference CreateUnitPreference(string jsonPreference)
        {
            if (jsonPreference == null)
            {
                return WellnessUnitPreference.Unknown;
            }

            s_jsonToUnitPreference.TryGetValue(jsonPreference, out var unitsPreference);
            return unitsPreference;
        }
        /// <summary>
        /// Unknown is not a value in the table, so FirstOrDefault yields a default pair and the
        /// method returns null for it, as it does for any unlisted value.
        /// </summary>
        public static string ToJsonString(this WellnessUnitPreference units)
        {
            // Search for the json equivalent of the unit preference
            // of the source data.
            return s_jsonToUnitPreference.FirstOrDefault(x => x.Value == units).Key;
        }

        /// <summary>
        /// Same lookup as CreateUnitPreference: null gives Unknown, and an unlisted string such as
        /// "male" falls to the enum's zero value.
        /// </summary>
        public static ConnectGender CreateGender(string jsonGender)
        {
            if (jsonGender == null)
            {
                return ConnectGender.Unknown;
            }

            s_jsonToGender.TryGetValue(jsonGender, out var gender);
            return gender;
        }
        public static ConnectHandedness CreateHandedness(string jsonHandedness)
        {
            if (jsonHandedness == null)
            {
                return ConnectHandedness.Unknown;
            }

            s_jsonToHandedness.TryGetValue(jsonHandedness, out var handedness);
            return handedness;
        }
        public static WellnessTimeFormat CreateTimeFormat(string jsonTimeFormat)
        {
            if (jsonTimeFormat == null)
            {
                return WellnessTimeFormat.Unknown;
            }

            s_jsonToTimeFormat.TryGetValue(jsonTimeFormat, out var timeFormat);
            return timeFormat;
        }
        public static string ToJsonString(this ConnectGender gender)
        {
            // Search for the json equivalent of the gender
            // of the source data.
            return s_jsonToGender.FirstOrDefault(x => x.Value == gender).Key;
        }
        public static string ToJsonString(this ConnectHandedness handedness)
        {
            // Search for the json equivalent of the handedness
            // of the source data.
            return s_jsonToHandedness.FirstOrDefault(x => x.Value == handedness).Key;
        }
        public static string ToJsonString(this WellnessTimeFormat timeFormat)
        {
            // Search for the json equivalent of the time format
            // of the source data.
            return s_jsonToTimeFormat.FirstOrDefault(x => x.Value == timeFormat).Key;
        }

        #endregion
    }
}
