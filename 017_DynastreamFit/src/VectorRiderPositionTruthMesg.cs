using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
namespace Dynastream.Fit
{
    /// <summary>
    /// Record that marks the rider's position. It holds a position value, an index and a free-text
    /// comment, each read or written by field number through the main field.
    /// </summary>
    public class VectorRiderPositionTruthMesg : Mesg
    {
        #region Constructors
        /// <summary>
        /// Builds an empty message from the profile definition numbered 163, which the field
        /// numbers below depend on.
        /// </summary>
        public VectorRiderPositionTruthMesg() : base(Profile.GetMesg(163))
        {
        }

        public VectorRiderPositionTruthMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the Timestamp field</summary>
        /// <returns>Returns DateTime representing the Timestamp field</returns>
        public DateTime GetTimestamp()
        {
            object timestamp = GetFieldValue(253, 0, Fit.SubfieldIndexMainField);
            if(timestamp == null)
            {
                return null;
            }

            return TimestampToDateTime(Convert.ToUInt32(timestamp));
        }

        /// <summary>
        /// Set Timestamp field</summary>
        /// <param name="timestamp_">Nullable field value to be set</param>
        public void SetTimestamp(DateTime timestamp_)
        {
            SetFieldValue(253, 0, timestamp_.GetTimeStamp(), Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Time256 field</summary>
        /// <returns>Returns nullable float representing the Time256 field</returns>
        public float? GetTime256()
        {
            object time256 = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if(time256 == null)
            {
                return null;
            }

            return Convert.ToSingle(time256);
        }

        /// <summary>
        /// Set Time256 field</summary>
        /// <param name="time256_">Nullable field value to be set</param>
        public void SetTime256(float? time256_)
        {
            SetFieldValue(0, 0, time256_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the FractionalTimestamp field</summary>
        /// <returns>Returns nullable float representing the FractionalTimestamp field</returns>
        public float? GetFractionalTimestamp()
        {
            object fractionalTimestamp = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(fractionalTimestamp == null)
            {
                return null;
            }

            return Convert.ToSingle(fractionalTimestamp);
        }

        /// <summary>
        /// Set FractionalTimestamp field</summary>
        /// <param name="fractionalTimestamp_">Nullable field value to be set</param>
        public void SetFractionalTimestamp(float? fractionalTimestamp_)
        {
            SetFieldValue(1, 0, fractionalTimestamp_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Index field</summary>
        /// <returns>Returns nullable ushort representing the Index field</returns>
        public ushort? GetIndex()
        {
            object index = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(index == null)
            {
                return null;
            }

            return Convert.ToUInt16(index);
        }

        /// <summary>
        /// Set Index field</summary>
        /// <param name="index_">Nullable field value to be set</param>
        public void SetIndex(ushort? index_)
        {
            SetFieldValue(2, 0, index_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the PositionTruth field</summary>
        /// <returns>Returns nullable RiderPosition enum representing the PositionTruth field</returns>
        public RiderPosition? GetPositionTruth()
        {
            object positionTruth = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if(positionTruth == null)
            {
                return null;
            }

            // This is an unboxing cast, not a conversion. It throws InvalidCastException unless
            // the stored object is boxed as RiderPosition or as exactly its underlying type.
            return (RiderPosition)positionTruth;
        }

        /// <summary>
        /// Set PositionTruth field</summary>
        /// <param name="positionTruth_">Nullable field value to be set</param>
        public void SetPositionTruth(RiderPosition? positionTruth_)
        {
            // The enum is passed as given, and a null value clears the field.
            SetFieldValue(3, 0, positionTruth_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Comments field</summary>
        /// <returns>Returns byte[] representing the Comments field</returns>
        public byte[] GetComments()
        {
            byte[] comments = (byte[])GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(comments == null)
            {
                return null;
            }

            // Drops the trailing terminator byte. For example, a stored {0x68, 0x69, 0x00} comes
            // back as {0x68, 0x69}. An empty stored array yields an empty result.
            byte[] commentsAsBytes = comments.Take(comments.Length - 1).ToArray();
            return commentsAsBytes;
        }

        /// <summary>
        /// Retrieves the Comments field</summary>
        /// <returns>Returns String representation of the Comments field</returns>
        public string GetCommentsAsString()
        {
            byte[] comments = (byte[])GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if(comments == null)
            {
                return null;
            }

            // Decodes everything except the final terminator byte. This needs at least one byte;
            // with an empty array the count is -1 and GetString throws.
            return Encoding.UTF8.GetString(comments, 0, comments.Length - 1);
        }

        /// <summary>
        /// Set Comments field</summary>
        /// <param name="comments_">field value to be set</param>
        public void SetComments(string comments_)
        {
            // Encodes the text as UTF-8 into an array one byte longer. The extra byte is zero and
            // acts as the terminator that the getters remove.
            byte[] commentsAsBytes = Encoding.UTF8.GetBytes(comments_);
            byte[] commentsBytes = new byte[commentsAsBytes.Length + 1];
            commentsAsBytes.CopyTo(commentsBytes, 0);

            SetFieldValue(4, 0, commentsBytes, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Comments field</summary>
        /// <param name="comments_">field value to be set</param>
        public void SetComments(byte[] comments_)
        {
            // The bytes are stored unchanged and no terminator is appended. The getters still drop
            // the last byte, so the caller must supply the terminator.
            SetFieldValue(4, 0, comments_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Checksum field</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object checksum = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(checksum == null)
            {
                return null;
            }

            return Convert.ToByte(checksum);
        }

        /// <summary>
        /// Set Checksum field</summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field</summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            object pad = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(pad == null)
            {
                return null;
            }

            return Convert.ToByte(pad);
        }

        /// <summary>
        /// Set Pad field</summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods

        #region Fields
        /// <summary>
        /// Field numbers of this message</summary>
        public sealed class FieldDefNum
        {
            public const byte Timestamp = 253;
            public const byte Time256 = 0;
            public const byte FractionalTimestamp = 1;
            public const byte Index = 2;
            public const byte PositionTruth = 3;
            public const byte Comments = 4;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion // Fields
    } // Class
} // Namespace
