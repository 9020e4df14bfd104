using System.Text;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the generated FileDescription profile message.
    /// </summary>
    public class FileDescriptionMesg : Mesg
    {
        /// <summary>
        /// Subfield indices passed to GetFieldValue and SetFieldValue to pick which interpretation
        /// of the Purpose field to use.
        /// </summary>
        private static class PurposeSubfield
        {
            public static ushort DorlerenFilePurpose = 0;
            public static ushort Subfields = 1;
            public static ushort Active = 65534;
            public static ushort MainField = 65535; /* Not a real subfield, apply to main field */
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 138.
        /// </summary>
        public FileDescriptionMesg() : base(Profile.GetMesg(138))
        {
        }

        public FileDescriptionMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field
        /// Returns null if field is not set</summary>
        public ushort? GetMessageIndex()
        {
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // A stored value outside 0..65535 makes Convert.ToUInt16 throw OverflowException.
            return (ushort)Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Manufacturer field
        /// Returns null if field is not set</summary>
        public ushort? GetManufacturer()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (ushort)Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Manufacturer field</summary>
        /// <param name="manufacturer_">Nullable field value to be set</param>
        public void SetManufacturer(ushort? manufacturer_)
        {
            SetFieldValue(0, 0, manufacturer_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Directory field
        /// Returns null if field is not set</summary>
        public byte[] GetDirectory()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Drops the last byte, which SetDirectory(string) writes as the zero terminator. The
            // stored value must hold at least that byte: an empty array yields an empty result
            // here but makes GetDirectoryAsString throw.
            return data.Take(data.Length - 1).ToArray(); // Remove null delimiter at end
        }

        public string GetDirectoryAsString()
        {
            byte[] data = (byte[])GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Decodes all bytes except the terminator. A stored array of length 0 makes the count
            // -1 and throws ArgumentOutOfRangeException.
            return Encoding.UTF8.GetString(data, 0, data.Length - 1); // Remove null delimiter at end
        }
        ///<summary>
        /// Set Directory field</summary>
        /// <param name="directory_">field value to be set</param>
        public void SetDirectory(string directory_)
        {
            byte[] data = Encoding.UTF8.GetBytes(directory_);
            // The new array is zero-filled, so its extra last byte is the terminator. For example,
            // "abc" becomes 4 bytes ending in 00. UTF-8 may use several bytes per character, so
            // the length counts bytes, not characters.
            byte[] expandedData = new byte[data.Length + 1]; // Add null delimiter at end
            data.CopyTo(expandedData, 0);
            SetFieldValue(1, 0, expandedData, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Stores the bytes unchanged, so the caller must append the zero terminator; the getters
        /// always drop the last byte. For example, "abc" should be passed as 61 62 63 00.
        /// </summary>
        public void SetDirectory(byte[] directory_)
        {
            SetFieldValue(1, 0, directory_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Name field
        /// Returns null if field is not set</summary>
        public byte[] GetName()
        {
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            // Same terminator rule as GetDirectory: the last stored byte is dropped.
            return data.Take(data.Length - 1).ToArray(); // Remove null delimiter at end
        }
        
        public string GetNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(data == null)
                return null;
            return Encoding.UTF8.GetString(data, 0, data.Length - 1); // Remove null delimiter at end
        }

        ///<summary>
        /// Set Name field</summary>
        /// <param name="name_">field value to be set</param>
        public void SetName(string name_)
        {
            byte[] data = Encoding.UTF8.GetBytes(name_);
            byte[] expandedData = new byte[data.Length + 1]; // Add null delimiter at end
            data.CopyTo(expandedData, 0);
            SetFieldValue(2, 0, expandedData, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Same rule as SetDirectory(byte[]): the caller supplies the trailing zero byte.
        /// </summary>
        public void SetName(byte[] name_)
        {
            SetFieldValue(2, 0, name_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Flags field
        /// Returns null if field is not set</summary>
        public byte? GetFlags()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            // A stored value outside 0..255 makes Convert.ToByte throw OverflowException.
            return (byte)Convert.ToByte(val);
        }

        /// <summary>
        /// Set Flags field</summary>
        /// <param name="flags_">Nullable field value to be set</param>
        public void SetFlags(byte? flags_)
        {
            SetFieldValue(3, 0, flags_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Purpose field
        /// Returns null if field is not set</summary>
        public byte? GetPurpose()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)Convert.ToByte(val);
        }

        /// <summary>
        /// Set Purpose field</summary>
        /// <param name="purpose_">Nullable field value to be set</param>
        public void SetPurpose(byte? purpose_)
        {
            SetFieldValue(4, 0, purpose_, Fit.SubfieldIndexMainField);
        }

#region Subfields
        /// <summary>
        /// Reads field 4 through subfield 0, giving the same stored byte a device-specific enum
        /// meaning.
        /// </summary>
        public DorlerenFilePurpose? GetDorlerenFilePurpose()
        {
            return (DorlerenFilePurpose?)GetFieldValue(4, 0, PurposeSubfield.DorlerenFilePurpose);
        }

        public void SetDorlerenFilePurpose(byte? dorlerenFilePurpose)
        {
            SetFieldValue(4, 0, dorlerenFilePurpose, PurposeSubfield.DorlerenFilePurpose);
        }
#endregion
        
        /// <summary>
        /// Retrieves the Checksum field
        /// Returns null if field is not set</summary>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// Returns null if field is not set</summary>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (byte)Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
        #region FieldDefNums
        /// <summary>
        /// Field numbers used by the accessors above. Any change here must match the literals
        /// passed to GetFieldValue and SetFieldValue.
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte MessageIndex = 254;
            public const byte Manufacturer = 0;
            public const byte Directory = 1;
            public const byte Name = 2;
            public const byte Flags = 3;
            public const byte Purpose = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }
        #endregion
    } // Class
} // namespace
