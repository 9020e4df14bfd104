using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BikeLightProfile profile message.
    /// </summary>
    public class BikeLightProfileMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="BikeLightProfileMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// MessageIndex uses number 254, so it stays apart from the profile fields 0 to 10 and
            /// the shared Checksum and Pad numbers.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Enabled = 0;
            public const byte LightAntId = 1;
            public const byte LightAntIdTransType = 2;
            /// <summary>
            /// Fields 4, 5, 6, 8 and 10 hold several values each and are read by index; the others
            /// hold a single value at index 0.
            /// </summary>
            public const byte BikeLightNetworkConfig = 3;
            public const byte BikeLightType = 4;
            public const byte BikeLightBeam = 5;
            public const byte BikeLightMode = 6;
            public const byte BikeLightSettings = 7;
            public const byte BikeLightBeamFocus = 8;
            public const byte BikeLightRadarCapable = 9;
            public const byte BikeLightBeamIntensity = 10;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Profile message 213 defines these fields; the field numbers below must match its
        /// definitions.
        /// </summary>
        public BikeLightProfileMesg() : base(Profile.GetMesg(213))
        {
        }

        /// <summary>
        /// Lets a generically decoded message be read through the typed accessors without
        /// rebuilding it.
        /// </summary>
        public BikeLightProfileMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the MessageIndex field value
        ///</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToUInt16 throws OverflowException for stored values outside 0 to 65535.
            return (ushort?)(Convert.ToUInt16(val));
        }

        ///<summary>
        /// Set MessageIndex field value
        ///</summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the Enabled field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the Enabled field</returns>
        public Bool? GetEnabled()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Unboxing requires the stored object to be a Bool exactly; any other boxed type
            // throws InvalidCastException.
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set Enabled field value
        ///</summary>
        /// <param name="enabled_">Nullable field value to be set</param>
        public void SetEnabled(Bool? enabled_)
        {
            SetFieldValue(0, 0, enabled_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the LightAntId field value
        ///</summary>
        /// <returns>Returns nullable ushort representing the LightAntId field</returns>
        public ushort? GetLightAntId()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // The identifier is read as a 16-bit unsigned number; its transmission type is kept
            // separately in field 2.
            return (ushort?)(Convert.ToUInt16(val));
        }

        ///<summary>
        /// Set LightAntId field value
        ///</summary>
        /// <param name="lightAntId_">Nullable field value to be set</param>
        public void SetLightAntId(ushort? lightAntId_)
        {
            SetFieldValue(1, 0, lightAntId_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the LightAntIdTransType field value
        ///</summary>
        /// <returns>Returns nullable byte representing the LightAntIdTransType field</returns>
        public byte? GetLightAntIdTransType()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException if the stored value falls outside 0 to 255.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set LightAntIdTransType field value
        ///</summary>
        /// <param name="lightAntIdTransType_">Nullable field value to be set</param>
        public void SetLightAntIdTransType(byte? lightAntIdTransType_)
        {
            SetFieldValue(2, 0, lightAntIdTransType_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the BikeLightNetworkConfig field value
        ///</summary>
        /// <returns>Returns nullable BikeLightNetworkConfigType representing the BikeLightNetworkConfig field</returns>
        public BikeLightNetworkConfigType? GetBikeLightNetworkConfig()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // A direct unboxing cast is used, so the stored value must already be a
            // BikeLightNetworkConfigType.
            BikeLightNetworkConfigType? value = (val != null) ? (BikeLightNetworkConfigType?)val : null;
            return value;
        }

        ///<summary>
        /// Set BikeLightNetworkConfig field value
        ///</summary>
        /// <param name="bikeLightNetworkConfig_">Nullable field value to be set</param>
        public void SetBikeLightNetworkConfig(BikeLightNetworkConfigType? bikeLightNetworkConfig_)
        {
            SetFieldValue(3, 0, bikeLightNetworkConfig_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of BikeLightType field values
        /// </summary>
        /// <returns>count of BikeLightType field values in message</returns>
        public int GetNumBikeLightType()
        {
            // Returns how many values field 4 holds; valid indexes for GetBikeLightType run from 0
            // to this count minus one.
            return GetNumFieldValues(4, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves an index BikeLightType field value
        /// </summary>
        /// <param name="index">0 based index of BikeLightType field to retrieve</param>
        /// <returns>Returns nullable BikeLightLightType representing the BikeLightType field</returns>
        public BikeLightLightType? GetBikeLightType(int index)
        {
            // The index selects one entry of the array field; an index at or beyond
            // GetNumBikeLightType has no stored value to read.
            Object val = GetFieldValue(4, index, Fit.SubfieldIndexMainField);
            BikeLightLightType? value = (val != null) ? (BikeLightLightType?)val : null;
            return value;
        }

        ///<summary>
        /// Set BikeLightType field value
        ///</summary>
        /// <param name="index">0 based index of bikeLightType</param>
        /// <param name="bikeLightType_">Nullable field value to be set</param>
        public void SetBikeLightType(int index, BikeLightLightType? bikeLightType_)
        {
            // Writes one array entry by index, so a whole list is set by calling this once for
            // each position.
            SetFieldValue(4, index, bikeLightType_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of BikeLightBeam field values
        /// </summary>
        /// <returns>count of BikeLightBeam field values in message</returns>
        public int GetNumBikeLightBeam()
        {
            // Counts the entries in field 5; valid indexes run from 0 to this count minus one.
            return GetNumFieldValues(5, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves an index BikeLightBeam field value
        /// </summary>
        /// <param name="index">0 based index of BikeLightBeam field to retrieve</param>
        /// <returns>Returns nullable BikeLightBeamType representing the BikeLightBeam field</returns>
        public BikeLightBeamType? GetBikeLightBeam(int index)
        {
            // Reads one beam entry; the stored object must unbox as BikeLightBeamType.
            Object val = GetFieldValue(5, index, Fit.SubfieldIndexMainField);
            BikeLightBeamType? value = (val != null) ? (BikeLightBeamType?)val : null;
            return value;
        }

        ///<summary>
        /// Set BikeLightBeam field value
        ///</summary>
        /// <param name="index">0 based index of bikeLightBeam</param>
        /// <param name="bikeLightBeam_">Nullable field value to be set</param>
        public void SetBikeLightBeam(int index, BikeLightBeamType? bikeLightBeam_)
        {
            SetFieldValue(5, index, bikeLightBeam_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of BikeLightMode field values
        /// </summary>
        /// <returns>count of BikeLightMode field values in message</returns>
        public int GetNumBikeLightMode()
        {
            // Counts the entries in field 6; valid indexes for GetBikeLightMode run from 0 to this
            // count minus one.
            return GetNumFieldValues(6, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves an index BikeLightMode field value
        /// </summary>
        /// <param name="index">0 based index of BikeLightMode field to retrieve</param>
        /// <returns>Returns nullable BikeLightModeType representing the BikeLightMode field</returns>
        public BikeLightModeType? GetBikeLightMode(int index)
        {
            // Reads one mode entry; the stored object must unbox as BikeLightModeType.
            Object val = GetFieldValue(6, index, Fit.SubfieldIndexMainField);
            BikeLightModeType? value = (val != null) ? (BikeLightModeType?)val : null;
            return value;
        }

        ///<summary>
        /// Set BikeLightMode field value
        ///</summary>
        /// <param name="index">0 based index of bikeLightMode</param>
        /// <param name="bikeLightMode_">Nullable field value to be set</param>
        public void SetBikeLightMode(int index, BikeLightModeType? bikeLightMode_)
        {
            SetFieldValue(6, index, bikeLightMode_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the BikeLightSettings field value
        ///</summary>
        /// <returns>Returns nullable ushort representing the BikeLightSettings field</returns>
        public ushort? GetBikeLightSettings()
        {
            // Unlike the fields around it, BikeLightSettings is a single 16-bit value read at
            // index 0.
            Object val = GetFieldValue(7, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToUInt16 throws OverflowException for stored values outside 0 to 65535.
            return (ushort?)(Convert.ToUInt16(val));
        }

        ///<summary>
        /// Set BikeLightSettings field value
        ///</summary>
        /// <param name="bikeLightSettings_">Nullable field value to be set</param>
        public void SetBikeLightSettings(ushort? bikeLightSettings_)
        {
            SetFieldValue(7, 0, bikeLightSettings_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of BikeLightBeamFocus field values
        /// </summary>
        /// <returns>count of BikeLightBeamFocus field values in message</returns>
        public int GetNumBikeLightBeamFocus()
        {
            // Counts the entries in field 8; valid indexes run from 0 to this count minus one.
            return GetNumFieldValues(8, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves an index BikeLightBeamFocus field value
        /// </summary>
        /// <param name="index">0 based index of BikeLightBeamFocus field to retrieve</param>
        /// <returns>Returns nullable byte representing the BikeLightBeamFocus field</returns>
        public byte? GetBikeLightBeamFocus(int index)
        {
            Object val = GetFieldValue(8, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Each focus entry is a byte; Convert.ToByte throws OverflowException for values
            // outside 0 to 255.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set BikeLightBeamFocus field value
        ///</summary>
        /// <param name="index">0 based index of bikeLightBeamFocus</param>
        /// <param name="bikeLightBeamFocus_">Nullable field value to be set</param>
        public void SetBikeLightBeamFocus(int index, byte? bikeLightBeamFocus_)
        {
            SetFieldValue(8, index, bikeLightBeamFocus_, Fit.SubfieldIndexMainField);
        }

        ///<summary>
        /// Retrieves the BikeLightRadarCapable field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the BikeLightRadarCapable field</returns>
        public Bool? GetBikeLightRadarCapable()
        {
            Object val = GetFieldValue(9, 0, Fit.SubfieldIndexMainField);
            // A single flag at index 0, unlike the array fields before and after it.
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set BikeLightRadarCapable field value
        ///</summary>
        /// <param name="bikeLightRadarCapable_">Nullable field value to be set</param>
        public void SetBikeLightRadarCapable(Bool? bikeLightRadarCapable_)
        {
            SetFieldValue(9, 0, bikeLightRadarCapable_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves the number of BikeLightBeamIntensity field values
        /// </summary>
        /// <returns>count of BikeLightBeamIntensity field values in message</returns>
        public int GetNumBikeLightBeamIntensity()
        {
            // Counts the entries in field 10; valid indexes run from 0 to this count minus one.
            return GetNumFieldValues(10, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Retrieves an index BikeLightBeamIntensity field value
        /// </summary>
        /// <param name="index">0 based index of BikeLightBeamIntensity field to retrieve</param>
        /// <returns>Returns nullable byte representing the BikeLightBeamIntensity field</returns>
        public byte? GetBikeLightBeamIntensity(int index)
        {
            Object val = GetFieldValue(10, index, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Each intensity entry is a byte, so levels run from 0 to 255; Convert.ToByte throws
            // OverflowException outside that range.
            return (byte?)(Convert.ToByte(val));
        }

        ///<summary>
        /// Set BikeLightBeamIntensity field value
        ///</summary>
        /// <param name="index">0 based index of bikeLightBeamIntensity</param>
        /// <param name="bikeLightBeamIntensity_">Nullable field value to be set</param>
        public void SetBikeLightBeamIntensity(int index, byte? bikeLightBeamIntensity_)
        {
            // Writes one intensity entry by index, the same as the other array setters.
            SetFieldValue(10, index, bikeLightBeamIntensity_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Checksum field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Only index 0 of the checksum field is read.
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
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Only index 0 of the pad field is read.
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
