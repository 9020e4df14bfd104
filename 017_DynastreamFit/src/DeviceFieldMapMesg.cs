using Dynastream.Fit;
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DeviceFieldMap profile message.
    /// </summary>
    public class DeviceFieldMapMesg : Mesg
    {
        /// <summary>
        /// Takes its field definitions from profile message 263.
        /// </summary>
        public DeviceFieldMapMesg()
            : base(Profile.GetMesg(263))
        {
        }

        /// <summary>
        /// Lets an existing Mesg be read and written through the typed accessors below.
        /// </summary>
        public DeviceFieldMapMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Fields

        ///<summary>
        /// Retrieves the MapMesgNum field
        ///</summary>
        /// <returns>Returns nullable ushort representing the MapMesgNum field</returns>
        public ushort? GetMapMesgNum()
        {
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.MapMesgNum, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToUInt16(val);
            }
        }
        
        /// <summary>
        /// Set MapMesgNum field
        /// </summary>
        /// <param name="mapMesgNum_">nullable field value to be set</param>
        public void SetMapMesgNum(ushort? mapMesgNum_)
        {
            // 0 must stay equal to FieldDefNum.MapMesgNum, which the getter uses.
            SetFieldValue(0, 0, mapMesgNum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves a single FieldNum of the FieldNum array field
        /// Returns null if array index is out of range.
        /// </summary>
        /// <returns>Returns nullable byte representing the FieldNum field</returns>
        public byte? GetFieldNum(int index)
        {
            // The index picks one element of the array field, with 0 as the first. A null result
            // covers both an index past the end and an element with no value.
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.FieldNum, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Throws OverflowException if the stored value exceeds 255.
                return Convert.ToByte(val);
            }
        }
        
        /// <summary>
        /// Set FieldNum field
        /// </summary>
        /// <param name="index"> Element index</param>
        /// <param name="fieldNum_"> value to be set</param>
        public void SetFieldNum(int index, byte? fieldNum_)
        {
            SetFieldValue(1, index, fieldNum_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        ///  Helper function to get the number of non-null items in the FieldNum array
        /// </summary>
        /// <returns>number of elements in the array</returns>
        public int GetNumFieldNum()
        {
            // Counts only FieldNum (field 1). The literal must match FieldDefNum.FieldNum.
            return GetNumFieldValues((byte)1, (ushort)Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves a single DeviceIndex of the DeviceIndex array field
        /// Returns null if array index is out of range.
        /// </summary>
        /// <returns>Returns nullable ushort representing the DeviceIndex field</returns>
        public ushort? GetDeviceIndex(int index)
        {
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.DeviceIndex, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                // Throws OverflowException if the stored value lies outside 0 to 65535.
                return Convert.ToUInt16(val);
            }
        }
        
        /// <summary>
        /// Set DeviceIndex field
        /// </summary>
        /// <param name="index"> Element index</param>
        /// <param name="deviceIndex_"> value to be set</param>
        public void SetDeviceIndex(int index, ushort? deviceIndex_)
        {
            SetFieldValue(2, index, deviceIndex_, Fit.SubfieldIndexMainField);
        }
        /// <summary>
        ///  Helper function to get the number of non-null items in the DeviceIndex array
        /// </summary>
        /// <returns>number of elements in the array</returns>
        public int GetNumDeviceIndex()
        {
            // FieldNum and DeviceIndex are counted separately, so code that pairs their elements
            // by index should check both counts.
            return GetNumFieldValues((byte)2, (ushort)Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the DeveloperIndex field
        ///</summary>
        /// <returns>Returns nullable byte representing the DeveloperIndex field</returns>
        public byte? GetDeveloperIndex()
        {
            // A single value read at element 0. Null means it is not set.
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.DeveloperIndex, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }
        
        /// <summary>
        /// Set DeveloperIndex field
        /// </summary>
        /// <param name="developerIndex_">nullable field value to be set</param>
        public void SetDeveloperIndex(byte? developerIndex_)
        {
            SetFieldValue(3, 0, developerIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Checksum field
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.Checksum, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }
        
        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">nullable field value to be set</param>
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
            Object val = GetFieldValue((byte) DeviceFieldMapMesg.FieldDefNum.Pad, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }
            else
            {
                return Convert.ToByte(val);
            }
        }
        
        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Fields

        #region Columns Definitions
        /// <summary>
        /// Field Numbers for <see cref="DeviceFieldMapMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These are the numbers written in the file. The setters and count helpers use
            /// literals, so a change here must be repeated there.
            /// </summary>
            public const byte MapMesgNum = 0;
            public const byte FieldNum = 1;
            public const byte DeviceIndex = 2;
            public const byte DeveloperIndex = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }

        #endregion // Columns Definitions
    } // Class
} // namespace
