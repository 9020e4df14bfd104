using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Multisport profile message.
    /// </summary>
    public class MultisportMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="MultisportMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            public const byte Name = 0;
            public const byte TransitionsEnabled = 1;
            public const byte LegCount = 2;
            public const byte AutoPauseEnabled = 3;
            public const byte AlertsEnabled = 4;
            public const byte AutoLapEnabled = 5;
            public const byte ExtendedTimeoutEnabled = 6;
            public const byte AutoScrollEnabled = 7;
            public const byte RepeatEnabled = 8;
            public const byte AutoLockEnabled = 9;
            public const byte AutoSportChangeEnabled = 10;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Builds the message from the profile definition for message number 143. This is a
        /// separate number from the leg message's 144.
        /// </summary>
        public MultisportMesg() : base(Profile.GetMesg(143))
        {
        }

        /// <summary>
        /// Wraps an already decoded generic message so its multisport fields can be read through
        /// the typed accessors below.
        /// </summary>
        public MultisportMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods


        /// <summary>
        /// Retrieves the Name field
        /// Comment: for custom 'name'
        /// </summary>
        /// <returns>Returns byte[] representing the Name field</returns>
        public byte[] GetName()
        {
            byte[] data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            // Removes the trailing zero terminator. A stored value of {0x53, 0x00} yields {0x53}.
            return data.Take(data.Length - 1).ToArray();
        }

        /// <summary>
        /// Retrieves the Name field
        /// Comment: for custom 'name'
        /// </summary>
        /// <returns>Returns String representing the Name field</returns>
        public String GetNameAsString()
        {
            byte[] data = (byte[])GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (data == null)
                return null;
            else
                return Encoding.UTF8.GetString(data, 0, data.Length - 1);
        }

        /// <summary>
        /// Set Name field
        /// Comment: for custom 'name'
        /// </summary>
        /// <param name="name_"> Name field value. This parameter may contain null or possibly invalid values.</param>
        public void SetName(String name_)
        {
            // The byte count follows UTF-8 encoding, not the character count. For example, "é"
            // encodes to 2 bytes.
            byte[] rawName = Encoding.UTF8.GetBytes(name_);
            // The extra element stays zero and terminates the text on the wire. For "Tri", 3 bytes
            // plus the terminator gives 4 stored bytes.
            byte[] dataName = new byte[rawName.Length + 1];
            rawName.CopyTo(dataName, 0);

            SetFieldValue(0, 0, dataName, Fit.SubfieldIndexMainField);
        }
        

        /// <summary>
        /// The raw bytes are stored unchanged. The getters treat the last byte as the terminator,
        /// so that byte must be present.
        /// </summary>
        public void SetName(byte[] name_)
        {
            SetFieldValue(0, 0, name_, Fit.SubfieldIndexMainField);
        }

        
        /// <summary>
        /// Retrieves the TransitionsEnabled field
        /// Comment: one for each leg, plus one additional value for the initial transition into the first leg, and one for each additional repeated transition
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the TransitionsEnabled field</returns>
        public Bool? GetTransitionsEnabled()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Only index 0 is read here, even though the profile describes one transition value
            // per leg plus further values. Other entries are not reachable through this accessor.
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set TransitionsEnabled field
        /// Comment: one for each leg, plus one additional value for the initial transition into the first leg, and one for each additional repeated transition
        /// </summary>
        /// <param name="transitionsEnabled_"> TransitionsEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetTransitionsEnabled(Bool? transitionsEnabled_)
        {
            // Writes only the first transition value, at index 0. For 3 legs, the profile
            // describes at least 4 values (3 legs plus the initial transition), but this setter
            // touches only one of them.
            SetFieldValue(1, 0, transitionsEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the LegCount field
        /// </summary>
        /// <returns>Returns nullable Byte representing the LegCount field</returns>
        public byte? GetLegCount()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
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
        /// Set LegCount field
        /// </summary>
        /// <param name="legCount_"> LegCount field value. This parameter may contain null or possibly invalid values.</param>
        public void SetLegCount(Byte? legCount_)
        {
            SetFieldValue(2, 0, legCount_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AutoPauseEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AutoPauseEnabled field</returns>
        public Bool? GetAutoPauseEnabled()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // A non-null value is cast directly to Bool, so the stored object must carry Bool's
            // underlying type.
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AutoPauseEnabled field
        /// </summary>
        /// <param name="autoPauseEnabled_"> AutoPauseEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAutoPauseEnabled(Bool? autoPauseEnabled_)
        {
            SetFieldValue(3, 0, autoPauseEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AlertsEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AlertsEnabled field</returns>
        public Bool? GetAlertsEnabled()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AlertsEnabled field
        /// </summary>
        /// <param name="alertsEnabled_"> AlertsEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAlertsEnabled(Bool? alertsEnabled_)
        {
            SetFieldValue(4, 0, alertsEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AutoLapEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AutoLapEnabled field</returns>
        public Bool? GetAutoLapEnabled()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AutoLapEnabled field
        /// </summary>
        /// <param name="autoLapEnabled_"> AutoLapEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAutoLapEnabled(Bool? autoLapEnabled_)
        {
            SetFieldValue(5, 0, autoLapEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the ExtendedTimeoutEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the ExtendedTimeoutEnabled field</returns>
        public Bool? GetExtendedTimeoutEnabled()
        {
            Object val = GetFieldValue(6, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set ExtendedTimeoutEnabled field
        /// </summary>
        /// <param name="extendedTimeoutEnabled_"> ExtendedTimeoutEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetExtendedTimeoutEnabled(Bool? extendedTimeoutEnabled_)
        {
            SetFieldValue(6, 0, extendedTimeoutEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AutoScrollEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AutoScrollEnabled field</returns>
        public Bool? GetAutoScrollEnabled()
        {
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AutoScrollEnabled field
        /// </summary>
        /// <param name="autoScrollEnabled_"> AutoScrollEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAutoScrollEnabled(Bool? autoScrollEnabled_)
        {
            SetFieldValue(7, 0, autoScrollEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the RepeatEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the RepeatEnabled field</returns>
        public Bool? GetRepeatEnabled()
        {
            Object val = GetFieldValue(8, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set RepeatEnabled field
        /// </summary>
        /// <param name="repeatEnabled_"> RepeatEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetRepeatEnabled(Bool? repeatEnabled_)
        {
            SetFieldValue(8, 0, repeatEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AutoLockEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AutoLockEnabled field</returns>
        public Bool? GetAutoLockEnabled()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AutoLockEnabled field
        /// </summary>
        /// <param name="autoLockEnabled_"> AutoLockEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAutoLockEnabled(Bool? autoLockEnabled_)
        {
            SetFieldValue(9, 0, autoLockEnabled_, Fit.SubfieldIndexMainField);
        }
        
        /// <summary>
        /// Retrieves the AutoSportChangeEnabled field
        /// </summary>
        /// <returns>Returns nullable Bool enum representing the AutoSportChangeEnabled field</returns>
        public Bool? GetAutoSportChangeEnabled()
        {
            Object val = GetFieldValue(10, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?) null : (Bool)val;
        }

        /// <summary>
        /// Set AutoSportChangeEnabled field
        /// </summary>
        /// <param name="autoSportChangeEnabled_"> AutoSportChangeEnabled field value. This parameter may contain null or possibly invalid values.</param>
        public void SetAutoSportChangeEnabled(Bool? autoSportChangeEnabled_)
        {
            SetFieldValue(10, 0, autoSportChangeEnabled_, Fit.SubfieldIndexMainField);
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
