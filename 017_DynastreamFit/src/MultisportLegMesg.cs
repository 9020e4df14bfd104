using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MultisportLeg profile message.
    /// </summary>
    public class MultisportLegMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="MultisportLegMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte MessageIndex = 254;
            public const byte LegSport = 0;
            public const byte LegSubSport = 1;
            public const byte LegSportEvent = 2;
            public const byte LegName = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 144, so the field
        /// numbers below resolve against that definition.
        /// </summary>
        public MultisportLegMesg() : base(Profile.GetMesg(144))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message so its fields can be read through the typed
        /// accessors below.
        /// </summary>
        public MultisportLegMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods


        /// <summary>
        /// Retrieves the MessageIndex field
        /// Units: Leg number
        /// Comment: 0 based
        /// </summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // Field 254 is the message index. Index 0 picks the first value and the main-field
            // subfield index bypasses any subfield interpretation.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToUInt16 accepts whatever numeric type the stored value has. It throws
                // OverflowException if the value falls outside 0..65535.
                return Convert.ToUInt16(val);
            }
        }

        /// <summary>
        /// Set MessageIndex field
        /// Units: Leg number
        /// Comment: 0 based
        /// </summary>
        /// <param name="messageIndex_"> MessageIndex field value. This parameter may contain null or possibly invalid values.</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LegSport field
        /// </summary>
        /// <returns>Returns nullable Sport enum representing the LegSport field</returns>
        public Sport? GetLegSport()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // A non-null value is unboxed straight to the enum, so the stored object must already
            // have the enum's underlying type.
            return (val == null) ? (Sport?) null : (Sport)val;
        }

        /// <summary>
        /// Set LegSport field
        /// Comment: If 'legSportEvent' is set, 'legSport' must also be set
        /// </summary>
        /// <param name="legSport_"> LegSport field value. This parameter may contain null or possibly invalid values.</param>
        public void SetLegSport(Sport? legSport_)
        {
            SetFieldValue(0, 0, legSport_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LegSubSport field
        /// </summary>
        /// <returns>Returns nullable SubSport enum representing the LegSubSport field</returns>
        public SubSport? GetLegSubSport()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (SubSport?) null : (SubSport)val;
        }

        /// <summary>
        /// Set LegSubSport field
        /// </summary>
        /// <param name="legSubSport_"> LegSubSport field value. This parameter may contain null or possibly invalid values.</param>
        public void SetLegSubSport(SubSport? legSubSport_)
        {
            SetFieldValue(1, 0, legSubSport_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LegSportEvent field
        /// </summary>
        /// <returns>Returns nullable SportEvent enum representing the LegSportEvent field</returns>
        public SportEvent? GetLegSportEvent()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (SportEvent?) null : (SportEvent)val;
        }

        /// <summary>
        /// Set LegSportEvent field
        /// Comment: if 'legSportEvent' is set, 'legSport' must also be set
        /// </summary>
        /// <param name="legSportEvent_"> LegSportEvent field value. This parameter may contain null or possibly invalid values.</param>
        public void SetLegSportEvent(SportEvent? legSportEvent_)
        {
            // The profile expects leg sport to be set whenever leg sport event is set. This setter
            // does not enforce that rule, so callers must also call SetLegSport.
            SetFieldValue(2, 0, legSportEvent_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LegName field
        /// </summary>
        /// <returns>Returns byte[] representing the LegName field</returns>
        public byte[] GetLegName()
        {
            byte[] data = (byte[])GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            // Drops the last byte, which is the zero terminator that SetLegName(String) appends.
            // For the stored bytes {0x61, 0x62, 0x00}, this returns {0x61, 0x62}.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the LegName field
        /// </summary>
        /// <returns>Returns String representing the LegName field</returns>
        public String GetLegNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            else
                return Encoding.UTF8.GetString(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Set LegName field
        /// Comment: for custom 'legName'
        /// </summary>
        /// <param name="legName_"> LegName field value. This parameter may contain null or possibly invalid values.</param>
        public void SetLegName(String legName_)
        {
            // The UTF-8 length can exceed the character count, because non-ASCII characters take 2
            // to 4 bytes each.
            byte[] rawLegName = Encoding.UTF8.GetBytes(legName_);
            // Allocates one extra byte, which the new array leaves as zero and which serves as the
            // terminator. For "Run", the 3 UTF-8 bytes become the 4 bytes {0x52, 0x75, 0x6E,
            // 0x00}.
            byte[] dataLegName = new byte[rawLegName.Length + 1];
            rawLegName.CopyTo(dataLegName, 0);

            SetFieldValue(3, 0, dataLegName, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// Stores the bytes as given, with no terminator added. The getters strip the last byte, so
        /// callers must include the terminator themselves or lose a byte when reading back.
        /// </summary>
        public void SetLegName(byte[] legName_)
        {
            SetFieldValue(3, 0, legName_, Fit.SubfieldIndexMainField);
        }

        
        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable Byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            else
            {
                // Convert.ToByte throws OverflowException if the stored value lies outside 0..255.
                return Convert.ToByte(val);
            }
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_"> Checksum field value. This parameter may contain null or possibly invalid values.</param>
        public void SetChecksum(Byte? checksum_)
        {
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable Byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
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
        /// <param name="pad_"> Pad field value. This parameter may contain null or possibly invalid values.</param>
        public void SetPad(Byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion // Methods
    } // Class
} // namespace
