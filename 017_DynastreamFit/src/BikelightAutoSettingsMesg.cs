using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BikelightAutoSettings profile message.
    /// </summary>
    public class BikelightAutoSettingsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="BikelightAutoSettingsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The three settings use numbers 0 to 2; Checksum and Pad keep the shared high numbers
            /// 252 and 251 used by every message in this group.
            /// </summary>
            public const byte Deceleration = 0;
            public const byte PowerConservation = 1;
            public const byte ConservationMode = 2;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Profile message 179 defines these fields; the field numbers below must match its
        /// definitions.
        /// </summary>
        public BikelightAutoSettingsMesg() : base(Profile.GetMesg(179))
        {
        }

        /// <summary>
        /// Lets a generically decoded message be read through the typed accessors without
        /// rebuilding it.
        /// </summary>
        public BikelightAutoSettingsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Deceleration field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Deceleration field</returns>
        public Bool? GetDeceleration()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Unboxing requires the stored object to be a Bool exactly; a value of another boxed
            // type throws InvalidCastException rather than returning null.
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Deceleration field value
        ///</summary>
        /// <param name="deceleration_">Nullable field value to be set</param>
        public void SetDeceleration(Bool? deceleration_)
        {
            // Null is passed through unchanged, so a caller can clear the setting by passing null.
            SetFieldValue(0, 0, deceleration_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the PowerConservation field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the PowerConservation field</returns>
        public Bool? GetPowerConservation()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set PowerConservation field value
        ///</summary>
        /// <param name="powerConservation_">Nullable field value to be set</param>
        public void SetPowerConservation(Bool? powerConservation_)
        {
            SetFieldValue(1, 0, powerConservation_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the ConservationMode field value
        ///</summary>
        /// <returns>Returns nullable byte representing the ConservationMode field</returns>
        public byte? GetConservationMode()
        {
            // Read as a plain byte rather than a Bool, unlike the two flags before it, so values
            // other than on and off survive the round trip.
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException if the stored value falls outside 0 to 255.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set ConservationMode field value
        ///</summary>
        /// <param name="conservationMode_">Nullable field value to be set</param>
        public void SetConservationMode(byte? conservationMode_)
        {
            SetFieldValue(2, 0, conservationMode_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Checksum field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Field 252 is read at index 0 only; the accessor never exposes more than one checksum
            // value.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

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
            // Field 251 is read at index 0 only, the same as in the other messages of this group.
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
