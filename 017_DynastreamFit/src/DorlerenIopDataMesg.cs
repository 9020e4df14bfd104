namespace Dynastream.Fit
{
    using System;

    ///<summary>
    /// Implements the DorlerenIopData profile message.
    /// </summary>
    public class DorlerenIopDataMesg : Mesg
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition registered under number 176.
        /// </summary>
        public DorlerenIopDataMesg() : base(Profile.GetMesg(176))
        {
        }

        /// <summary>
        /// Wraps an already-built generic message. Its definition must include fields 0 to 4 and
        /// 251 to 253 for the accessors to find values.
        /// </summary>
        public DorlerenIopDataMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            Object val = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                // This works because DateTime is the Dynastream.Fit reference type. Callers must
                // handle null when field 253 is absent.
                return null;
            }
            // The stored 32-bit count converts to whole seconds only. Sub-second detail is carried
            // separately in TimestampMs (field 0).
            return TimestampToDateTime(System.Convert.ToUInt32(val));
        }        
        
        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp)
        {
            // A null timestamp throws here, so this field cannot be cleared through this setter.
            SetFieldValue(253, 0,timestamp.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TimestampMs field</summary>
        /// <returns>Returns nullable ushort representing the TimestampMs field</returns>
        public ushort? GetTimestampMs()
        {
            // Field 0 holds the millisecond part that goes with Timestamp. A value over 65535
            // throws on conversion.
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set TimestampMs field</summary>
        /// <param name="timestampMs">Nullable field value to be set</param>
        public void SetTimestampMs(ushort? timestampMs)
        {
            SetFieldValue(0, 0,timestampMs, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FragmentIndex field</summary>
        /// <returns>Returns nullable ushort representing the FragmentIndex field</returns>
        public ushort? GetFragmentIndex()
        {
            // Field 1 is the position of this fragment and field 2 the total count. Both are read
            // independently, and nothing here checks that the index is below the count.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set FragmentIndex field</summary>
        /// <param name="fragmentIndex">Nullable field value to be set</param>
        public void SetFragmentIndex(ushort? fragmentIndex)
        {
            SetFieldValue(1, 0,fragmentIndex, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the FragmentCount field</summary>
        /// <returns>Returns nullable ushort representing the FragmentCount field</returns>
        public ushort? GetFragmentCount()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return (System.UInt16)(System.Convert.ToUInt16(val));
        }        
        
        /// <summary>
        /// Set FragmentCount field</summary>
        /// <param name="fragmentCount">Nullable field value to be set</param>
        public void SetFragmentCount(ushort? fragmentCount)
        {
            SetFieldValue(2, 0,fragmentCount, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the number of elements in the Data field</summary>
        /// <returns>Returns the number of elements in the Data field</returns>
        public int GetNumData()
        {
            // This counts the elements stored in the array field 3. It can be 0 when no bytes were
            // set, in which case GetData(0) has nothing to return.
            return GetNumFieldValues(3, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the Data field</summary>
        /// <param name="index">: 0 based index of data to retrieve</param>
        /// <returns>Returns nullable byte representing the Data field</returns>
        public byte? GetData(int index)
        {
            // Unlike the scalar getters, the index picks an element of the array field 3 rather
            // than always reading index 0.
            Object val = GetFieldValue(3, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Data field</summary>
        /// <param name="index">0 based index of element to set</param>
        /// <param name="data">Nullable field value to be set</param>
        public void SetData(int index, byte? data)
        {
            // This writes one element of the Data array at the given index. DataSize (field 4) is
            // a separate field and is not updated by this call.
            SetFieldValue(3, index, data, Fit.SubfieldIndexMainField);
        }
        ///<summary>
        /// Retrieves the DataSize field</summary>
        /// <returns>Returns nullable byte representing the DataSize field</returns>
        public byte? GetDataSize()
        {
            // Field 4 is stored independently of the Data array, so its value and GetNumData can
            // differ if only one of them is set.
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set DataSize field</summary>
        /// <param name="dataSize">Nullable field value to be set</param>
        public void SetDataSize(byte? dataSize)
        {
            SetFieldValue(4, 0,dataSize, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum)
        {
            SetFieldValue(252, 0,checksum, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            return System.Convert.ToByte(val);
        }        
        
        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad">Nullable field value to be set</param>
        public void SetPad(byte? pad)
        {
            SetFieldValue(251, 0,pad, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
        #region Nested
        #region FieldDefNum
        /// <summary>
        /// Implements the DorlerenIopData FieldDefNum class
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These are the wire identifiers for this message. Each accessor above repeats the
            /// same number literally.
            /// </summary>
            public const byte Timestamp = 253;
            public const byte TimestampMs = 0;
            public const byte FragmentIndex = 1;
            public const byte FragmentCount = 2;
            public const byte Data = 3;
            public const byte DataSize = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion
        #endregion
    } // Class
} // namespace
