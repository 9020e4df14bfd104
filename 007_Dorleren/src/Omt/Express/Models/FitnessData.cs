/*
 * Mutable holder of a user's fitness profile settings with no validation; its unit, gender and
 * time-format enums are the ones CoreConnectDataExtensions maps to and from JSON strings.
 */
using System;

namespace Dorleren.Omt.Express.Models
{
    public class FitnessData
    {
        #region UnitPreference

        public WellnessUnitPreference UnitPreference { get; set; }

        #endregion

        #region Gender

        public ConnectGender Gender { get; set; }

        #endregion

        #region Height

        public double Height { get; set; }

        #endregion

        #region Weight

        public double Weight { get; set; }

        #endregion

        #region SleepSecondsFromMidnight

        /// <summary>
        /// Sleep and wake are plain second counts with no range check, and neither is constrained
        /// relative to the other.
        /// </summary>
        public int SleepSecondsFromMidnight { get; set; }

        #endregion

        #region WakeSecondsFromMidnight

        public int WakeSecondsFromMidnight { get; set; }

        #endregion

        #region Birthdate

        public DateTime Birthdate { get; set; }

        #endregion

        #region TimeFormat

        public WellnessTimeFormat TimeFormat { get; set; }

        #endregion
    }
}
