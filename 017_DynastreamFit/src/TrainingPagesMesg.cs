using System;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the TrainingPages profile message.
    /// </summary>
    public class TrainingPagesMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// TrainingPages field numbers
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers are the on-file field identifiers. Every accessor below passes the
            /// same literal, so changing a value here does not change the accessors.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Enabled = 1;
            public const byte NumZones = 3;
            public const byte FieldZone = 4;
            public const byte FieldDisplay = 5;
            public const byte Name = 6;
            public const byte FieldDisplayExt = 7;
            public const byte Layout = 8;
            public const byte Order = 9;
            public const byte DataScreenType = 10;
            public const byte VisibilityMode = 11;
            public const byte Hidden = 12;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #region Constructors
        /// <summary>
        /// Takes its field layout from the profile definition registered under message number 14.
        /// All field numbers used below must match that definition.
        /// </summary>
        public TrainingPagesMesg() : base(Profile.GetMesg(14))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message, for example one read from a file, so its
        /// fields can be read through the typed accessors.
        /// </summary>
        public TrainingPagesMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field value
        ///<summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field value</returns>
        public ushort? GetMessageIndex()
        {
            // Index 0 is used because this is a single-value field. A null result means the field
            // is absent from this message.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToUInt16 accepts whatever numeric type the stored object holds. It throws if
            // that value does not fit in 16 bits.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field value.<para/>
        /// <summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Enabled field value
        /// <summary>
        /// <returns>Returns nullable Bool representing the Enabled field value</returns>
        public Bool? GetEnabled()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // This is a direct unboxing cast, so it only succeeds when the stored object is
            // already a Bool. Any other stored type throws InvalidCastException instead of being
            // converted.
            Bool? value = (val != null ? (Bool?)val : null);
            return value;
        }

        /// <summary>
        /// Set Enabled field value.<para/>
        /// <summary>
        /// <param name="enabled_">Nullable field value to be set</param>
        public void SetEnabled(Bool? enabled_)
        {
            SetFieldValue(1, 0, enabled_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the NumZones field value
        ///<summary>
        /// <returns>Returns nullable byte representing the NumZones field value</returns>
        public byte? GetNumZones()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set NumZones field value.<para/>
        /// <summary>
        /// <param name="numZones_">Nullable field value to be set</param>
        public void SetNumZones(byte? numZones_)
        {
            SetFieldValue(3, 0, numZones_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of FieldZone values
        /// </summary>
        /// <returns>Returns number of elements in the FieldZone field</returns>
        public int GetNumFieldZone()
        {
            // This is the element count of the array field, which is the valid index range for
            // GetFieldZone and SetFieldZone: 0 to count minus 1.
            return GetNumFieldValues(4, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FieldZone field value
        /// For field values with an Accumulate attribute, setting this with an index will set the value on its source subfield.
        ///<summary>
        /// <returns>Returns nullable byte representing the FieldZone field value</returns>
        public byte? GetFieldZone(int index)
        {
            // The index selects one element of the array field, starting at zero.
            Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set FieldZone field value.<para/>
        /// For field values with an Accumulate attributes.<para/>
        /// Note: index is zero based.
        /// <summary>
        /// <param name="fieldZone_">Nullable field value to be set</param>
        /// <param name="index">Index representing index of the value to be set.</param>
        public void SetFieldZone(int index, byte? fieldZone_)
        {
            // Writes one element at a zero-based index. Passing null stores null for that element
            // instead of removing it.
            SetFieldValue(4, index, fieldZone_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the number of FieldDisplay values
        /// </summary>
        /// <returns>Returns number of elements in the FieldDisplay field</returns>
        public int GetNumFieldDisplay()
        {
            // This is the element count of FieldDisplay and bounds the index passed to
            // GetFieldDisplay.
            return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FieldDisplay field value
        /// For field values with an Accumulate attribute, setting this with an index will set the value on its source subfield.
        ///<summary>
        /// <returns>Returns nullable DisplayField enum representing the FieldDisplay field value</returns>
        public DisplayField? GetFieldDisplay(int index)
        {
            Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
            // This is an unboxing cast to the enum, so the stored object must already be a
            // DisplayField. It is not converted from a raw number.
            DisplayField? value = (val != null ? (DisplayField?)val : null);
            return value;
        }

        /// <summary>
        /// Set FieldDisplay field value.<para/>
        /// For field values with an Accumulate attributes.<para/>
        /// Note: index is zero based.
        /// <summary>
        /// <param name="fieldDisplay_">Nullable field value to be set</param>
        /// <param name="index">Index representing index of the value to be set.</param>
        public void SetFieldDisplay(int index, DisplayField? fieldDisplay_)
        {
            SetFieldValue(5, index, fieldDisplay_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Name field value
        ///<summary>
        /// <returns>Returns byte[] representing the Name field value</returns>
        public byte[] GetName()
        {
            byte[] field = (byte[])GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // The stored array carries one trailing terminator byte that SetName(string) appends,
            // so the last byte is dropped and the caller sees only the text bytes. For example, a
            // stored array of 5 bytes returns its first 4.
            return field.Take(field.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Name field value as a string
        /// <summary>
        /// <returns>Returns string representing the Name field value</returns>
        public String GetNameAsString()
        {
            byte[] field = (byte[])GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            if (field == null)
                return null;
            // Decodes everything except the final terminator byte, which is the inverse of
            // SetName(string). Stored bytes for "Run" plus the terminator (4 bytes) decode to
            // "Run".
            return Encoding.UTF8.GetString(field, 0, field.Length - 1);
        }

        /// <summary>
        /// Set Name field value<para/>
        /// <summary>
        /// <param name="name_">Field value to be set</param>
        public void SetName(string name_)
        {
            // The length comes from the UTF-8 byte count, not the character count, so a name with
            // multi-byte characters needs more bytes than it has characters.
            byte[] name_Bytes = Encoding.UTF8.GetBytes(name_);
            // One extra slot is allocated and left at zero by the array initializer, so the stored
            // field always ends in a zero terminator. For example, "Run" encodes to 3 UTF-8 bytes
            // and is stored as 4.
            byte[] buffered_name_Bytes = new byte[name_Bytes.Length + 1];
            name_Bytes.CopyTo(buffered_name_Bytes, 0);
            SetFieldValue(6, 0, buffered_name_Bytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Name field value<para/>
        /// <summary>
        /// <param name="name_">Field value to be set expressed using any object that can be automatically converted into byte[]</param>
        public void SetName(byte[] name_)
        {
            // This overload stores the bytes exactly as given and adds no terminator. GetName and
            // GetNameAsString still drop the last byte, so callers must include a terminator
            // themselves if they want a round trip to keep every byte.
            SetFieldValue(6, 0, name_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        /// Retrieves the number of FieldDisplayExt values
        /// </summary>
        /// <returns>Returns number of elements in the FieldDisplayExt field</returns>
        public int GetNumFieldDisplayExt()
        {
            // This is the element count of FieldDisplayExt, kept separately from FieldDisplay. The
            // two arrays are read and written independently.
            return GetNumFieldValues(7, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the FieldDisplayExt field value
        /// For field values with an Accumulate attribute, setting this with an index will set the value on its source subfield.
        ///<summary>
        /// <returns>Returns nullable ushort representing the FieldDisplayExt field value</returns>
        public ushort? GetFieldDisplayExt(int index)
        {
            Object val = GetFieldValue(7, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Each element is widened through Convert.ToUInt16, unlike FieldDisplay, which is read
            // as an enum cast.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set FieldDisplayExt field value.<para/>
        /// For field values with an Accumulate attributes.<para/>
        /// Note: index is zero based.
        /// <summary>
        /// <param name="fieldDisplayExt_">Nullable field value to be set</param>
        /// <param name="index">Index representing index of the value to be set.</param>
        public void SetFieldDisplayExt(int index, ushort? fieldDisplayExt_)
        {
            SetFieldValue(7, index, fieldDisplayExt_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Layout field value
        ///<summary>
        /// <returns>Returns nullable TrainingPageLayout enum representing the Layout field value</returns>
        public TrainingPageLayout? GetLayout()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so it requires the stored object to be a
            // TrainingPageLayout value.
            TrainingPageLayout? value = (val != null ? (TrainingPageLayout?)val : null);
            return value;
        }

        /// <summary>
        /// Set Layout field value.<para/>
        /// <summary>
        /// <param name="layout_">Nullable field value to be set</param>
        public void SetLayout(TrainingPageLayout? layout_)
        {
            SetFieldValue(8, 0, layout_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Order field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Order field value</returns>
        public byte? GetOrder()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // A stored value outside 0 to 255 makes Convert.ToByte throw OverflowException.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Order field value.<para/>
        /// <summary>
        /// <param name="order_">Nullable field value to be set</param>
        public void SetOrder(byte? order_)
        {
            SetFieldValue(9, 0, order_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DataScreenType field value
        ///<summary>
        /// <returns>Returns nullable DataScreen enum representing the DataScreenType field value</returns>
        public DataScreen? GetDataScreenType()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so it requires the stored object to be a DataScreen value.
            DataScreen? value = (val != null ? (DataScreen?)val : null);
            return value;
        }

        /// <summary>
        /// Set DataScreenType field value.<para/>
        /// <summary>
        /// <param name="dataScreenType_">Nullable field value to be set</param>
        public void SetDataScreenType(DataScreen? dataScreenType_)
        {
            SetFieldValue(10, 0, dataScreenType_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the VisibilityMode field value
        ///<summary>
        /// <returns>Returns nullable VisibilityMode enum representing the VisibilityMode field value</returns>
        public VisibilityMode? GetVisibilityMode()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so it requires the stored object to be a VisibilityMode
            // value.
            VisibilityMode? value = (val != null ? (VisibilityMode?)val : null);
            return value;
        }

        /// <summary>
        /// Set VisibilityMode field value.<para/>
        /// <summary>
        /// <param name="visibilityMode_">Nullable field value to be set</param>
        public void SetVisibilityMode(VisibilityMode? visibilityMode_)
        {
            SetFieldValue(11, 0, visibilityMode_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Hidden field value
        ///<summary>
        /// <returns>Returns nullable Bool representing the Hidden field value</returns>
        public Bool? GetHidden()
        {
            Object val = GetFieldValue(12, 0, Fit.SubfieldIndexMainField);
            // This is an unboxing cast, so it requires the stored object to be a Bool.
            Bool? value = (val != null ? (Bool?)val : null);
            return value;
        }

        /// <summary>
        /// Set Hidden field value.<para/>
        /// <summary>
        /// <param name="hidden_">Nullable field value to be set</param>
        public void SetHidden(Bool? hidden_)
        {
            SetFieldValue(12, 0, hidden_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Checksum field value</returns>
        public byte? GetChecksum()
        {
            // Field 252 uses the shared numbering for this field and is accessed like any other
            // byte field. Nothing here computes or checks the value.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field value.<para/>
        /// <summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field value
        ///<summary>
        /// <returns>Returns nullable byte representing the Pad field value</returns>
        public byte? GetPad()
        {
            // Field 251 is read and written as a plain byte. No padding logic is applied here.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field value.<para/>
        /// <summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        
        #endregion
    }
}
