using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the SaveOffsets profile message.
    /// </summary>
    public class SaveOffsetsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="SaveOffsetsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// FlashKey is the only field specific to this message. The others are the shared
            /// Checksum and Pad numbers.
            /// </summary>
            public const byte FlashKey = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = byte.MaxValue;
        }

        #region Constructors
        /// <summary>
        /// Starts from the SaveOffsets definition that Profile.GetMesg returns.
        /// </summary>
        public SaveOffsetsMesg() : base(Profile.GetMesg(MesgNum.SaveOffsets))
        {
        }

        /// <summary>
        /// Wraps a Mesg that is already built, so a message decoded generically can be read through
        /// these accessors.
        /// </summary>
        public SaveOffsetsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the FlashKey field
        ///</summary>
        /// <returns>Returns nullable byte representing the FlashKey field</returns>
        public byte? GetFlashKey()
        {
            // A null means FlashKey holds no value. It is returned as null without being
            // converted.
            object val = GetFieldValue(0, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException for a value below 0 or above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set FlashKey field
        /// </summary>
        /// <param name="flashKey_">Nullable field value to be set</param>
        public void SetFlashKey(byte? flashKey_)
        {
            // A null argument is passed to SetFieldValue unchanged.
            SetFieldValue(0, 0, flashKey_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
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
