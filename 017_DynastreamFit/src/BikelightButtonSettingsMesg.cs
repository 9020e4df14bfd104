using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BikelightButtonSettings profile message.
    /// </summary>
    public class BikelightButtonSettingsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="BikelightButtonSettingsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The five button modes occupy numbers 0 to 4 in the same order as the accessors
            /// below; reordering these constants without updating the literal numbers breaks the
            /// match.
            /// </summary>
            public const byte Overdrive = 0;
            public const byte High = 1;
            public const byte Medium = 2;
            public const byte Low = 3;
            public const byte Flashing = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Profile message 180 defines these fields; the field numbers below must match its
        /// definitions.
        /// </summary>
        public BikelightButtonSettingsMesg() : base(Profile.GetMesg(180))
        {
        }

        /// <summary>
        /// Lets a generically decoded message be read through the typed accessors without
        /// rebuilding it.
        /// </summary>
        public BikelightButtonSettingsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Overdrive field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Overdrive field</returns>
        public Bool? GetOverdrive()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Every mode flag is read the same way: null when absent, otherwise unboxed as Bool,
            // which throws InvalidCastException for any other stored type.
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Overdrive field value
        ///</summary>
        /// <param name="overdrive_">Nullable field value to be set</param>
        public void SetOverdrive(Bool? overdrive_)
        {
            // Each mode is its own field, so setting one flag never changes the others.
            SetFieldValue(0, 0, overdrive_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the High field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the High field</returns>
        public Bool? GetHigh()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set High field value
        ///</summary>
        /// <param name="high_">Nullable field value to be set</param>
        public void SetHigh(Bool? high_)
        {
            SetFieldValue(1, 0, high_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Medium field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Medium field</returns>
        public Bool? GetMedium()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Medium field value
        ///</summary>
        /// <param name="medium_">Nullable field value to be set</param>
        public void SetMedium(Bool? medium_)
        {
            SetFieldValue(2, 0, medium_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Low field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Low field</returns>
        public Bool? GetLow()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Low field value
        ///</summary>
        /// <param name="low_">Nullable field value to be set</param>
        public void SetLow(Bool? low_)
        {
            SetFieldValue(3, 0, low_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Flashing field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Flashing field</returns>
        public Bool? GetFlashing()
        {
            // Flashing is field 4, the highest of the mode flags; the checksum and pad fields keep
            // their shared numbers 252 and 251.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Flashing field value
        ///</summary>
        /// <param name="flashing_">Nullable field value to be set</param>
        public void SetFlashing(Bool? flashing_)
        {
            SetFieldValue(4, 0, flashing_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Checksum field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Only index 0 of the checksum field is read.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException if the stored value falls outside 0 to 255.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set Checksum field value
        ///</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Pad field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            // Only index 0 of the pad field is read.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set Pad field value
        ///</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
