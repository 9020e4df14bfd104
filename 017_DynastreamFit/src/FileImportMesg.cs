using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FileImport profile message.
    /// </summary>
    public class FileImportMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="FileImportMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// Each constant here must equal the literal that the matching accessor passes to
            /// GetFieldValue and SetFieldValue. The accessors repeat the number and do not read
            /// these constants.
            /// </summary>
            public const byte ImportMode = 0;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Loads the field layout for global message number 189 from Profile. Any other number
        /// would bind these accessors to a different message's definitions.
        /// </summary>
        public FileImportMesg() : base(Profile.GetMesg(189))
        {
        }

        /// <summary>
        /// Builds the typed view over an existing generic message, such as one read from a file, so
        /// its fields can be reached through the accessors below.
        /// </summary>
        public FileImportMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the ImportMode field
        /// Units: enum
        /// BitsPerSample: 8
        ///</summary>
        /// <returns>Returns nullable FileImportMode enum representing the ImportMode field</returns>
        public FileImportMode? GetImportMode()
        {
            object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, not a conversion. The boxed value must be exactly the
            // enum's underlying integral type, or InvalidCastException is thrown. An absent field
            // comes back as null and stays null.
            FileImportMode? value = val != null ? (FileImportMode)val : (FileImportMode?)null;
            return value;
        }

        /// <summary>
        /// Set ImportMode field
        /// Units: enum
        /// BitsPerSample: 8
        /// <param name="importMode_"> nullable field value</param>
        ///</summary>
        public void SetImportMode(FileImportMode? importMode_)
        {
            // A null argument boxes to a null reference, so SetFieldValue receives null rather
            // than zero.
            SetFieldValue(0, 0, importMode_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        /// Units: None
        ///
        /// Comment: Checksum of Entire Import fileSource Device Setup message not added to Checksum
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            // Convert.ToByte accepts any boxed numeric type. It throws OverflowException outside 0
            // to 255 and rounds a fractional value to the nearest integer instead of truncating.
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set Checksum field
        /// Units: None
        ///
        /// Comment: Checksum of Entire Import fileSource Device Setup message not added to Checksum
        /// <param name="checksum_"> nullable field value</param>
        ///</summary>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Pad field
        /// Units: None
        ///</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            return val != null ? Convert.ToByte(val) : (byte?)null;
        }

        /// <summary>
        /// Set Pad field
        /// Units: None
        ///
        /// <param name="pad_"> nullable field value</param>
        ///</summary>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
