using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the AvtnSettings profile message.
    /// </summary>
    public class AvtnSettingsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="AvtnSettingsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each number must match the literal used in the matching getter and setter below. The
            /// three Avtn display fields occupy 0 to 3 alongside the enable flag.
            /// </summary>
            public const byte AvtnUnitsEnabled = 0;
            public const byte AvtnDistSetting = 1;
            public const byte AvtnSpeedSetting = 2;
            public const byte AvtnElevSetting = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Invalid reuses the library-wide invalid field number, the same constant the other
            /// message types use.
            /// </summary>
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors

        /// <summary>
        /// Builds the message from the profile definition registered under 240. The number must
        /// stay the one the profile assigns to AvtnSettings, or the accessors address another
        /// layout.
        /// </summary>
        public AvtnSettingsMesg() : base(Profile.GetMesg(240))
        {
        }

        /// <summary>
        /// Wraps an already built generic message so it can be read through the typed accessors
        /// below.
        /// </summary>
        public AvtnSettingsMesg(Mesg mesg) : base(mesg)
        {
        }

        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the AvtnUnitsEnabled field
        ///</summary>
        /// <returns>Returns nullable Bool enum representing the AvtnUnitsEnabled field</returns>
        public Bool? GetAvtnUnitsEnabled()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Bool resolves to this namespace's type, not System.Boolean. It is read with an
            // unboxing cast, so the stored object's type must match its underlying type exactly or
            // InvalidCastException is thrown.
            Bool? value = (val == null) ? (Bool?)null : (Bool)val;
            return value;
        }

        /// <summary>
        /// Set AvtnUnitsEnabled field
        /// </summary>
        /// <param name="avtnUnitsEnabled_">avtnUnitsEnabled</param>
        public void SetAvtnUnitsEnabled(Bool? avtnUnitsEnabled_)
        {
            SetFieldValue(0, 0, avtnUnitsEnabled_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AvtnDistSetting field
        /// </summary>
        /// <returns>Returns nullable DisplayMeasure enum representing the AvtnDistSetting field</returns>
        public DisplayMeasure? GetAvtnDistSetting()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Distance, speed and elevation share the DisplayMeasure enum and differ only by field
            // number. Swapping the literals 1, 2 and 3 would silently exchange settings.
            DisplayMeasure? value = (val == null) ? (DisplayMeasure?)null : (DisplayMeasure)val;
            return value;
        }

        /// <summary>
        /// Set AvtnDistSetting field
        /// </summary>
        /// <param name="avtnDistSetting_">Nullable field value to be set</param>
        public void SetAvtnDistSetting(DisplayMeasure? avtnDistSetting_)
        {
            SetFieldValue(1, 0, avtnDistSetting_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AvtnSpeedSetting field
        /// </summary>
        /// <returns>Returns nullable DisplayMeasure enum representing the AvtnSpeedSetting field</returns>
        public DisplayMeasure? GetAvtnSpeedSetting()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            DisplayMeasure? value = (val == null) ? (DisplayMeasure?)null : (DisplayMeasure)val;
            return value;
        }

        /// <summary>
        /// Set AvtnSpeedSetting field
        /// </summary>
        /// <param name="avtnSpeedSetting_">Nullable field value to be set</param>
        public void SetAvtnSpeedSetting(DisplayMeasure? avtnSpeedSetting_)
        {
            SetFieldValue(2, 0, avtnSpeedSetting_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the AvtnElevSetting field
        /// </summary>
        /// <returns>Returns nullable DisplayMeasure enum representing the AvtnElevSetting field</returns>
        public DisplayMeasure? GetAvtnElevSetting()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            DisplayMeasure? value = (val == null) ? (DisplayMeasure?)null : (DisplayMeasure)val;
            return value;
        }

        /// <summary>
        /// Set AvtnElevSetting field
        /// </summary>
        /// <param name="avtnElevSetting_">Nullable field value to be set</param>
        public void SetAvtnElevSetting(DisplayMeasure? avtnElevSetting_)
        {
            SetFieldValue(3, 0, avtnElevSetting_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException outside 0 to 255.
                return System.Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Checksum is written to field 252, matching FieldDefNum.Checksum rather than the next
            // number after 3.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                return System.Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
    } // Class
} // namespace
