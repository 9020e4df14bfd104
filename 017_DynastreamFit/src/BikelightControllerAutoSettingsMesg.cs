using System;
namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BikelightControllerAutoSettings profile message.
    /// </summary>
    public class BikelightControllerAutoSettingsMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="BikelightControllerAutoSettingsMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// All four controller settings, including LightIntensity and BeamMode, are typed as
            /// Bool in this message, so each holds only an on or off value.
            /// </summary>
            public const byte OnOff = 0;
            public const byte LightIntensity = 1;
            public const byte TurnSignalCancellation = 2;
            public const byte BeamMode = 3;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = Fit.FieldNumInvalid;
        }

        #region Constructors
        /// <summary>
        /// Profile message 181 defines these fields; the field numbers below must match its
        /// definitions.
        /// </summary>
        public BikelightControllerAutoSettingsMesg() : base(Profile.GetMesg(181))
        {
        }

        /// <summary>
        /// Lets a generically decoded message be read through the typed accessors without
        /// rebuilding it.
        /// </summary>
        public BikelightControllerAutoSettingsMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods

        ///<summary>
        /// Retrieves the OnOff field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the OnOff field</returns>
        public Bool? GetOnOff()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set OnOff field value
        ///</summary>
        /// <param name="onOff_">Nullable field value to be set</param>
        public void SetOnOff(Bool? onOff_)
        {
            SetFieldValue(0, 0, onOff_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the LightIntensity field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the LightIntensity field</returns>
        public Bool? GetLightIntensity()
        {
            // LightIntensity is unboxed as Bool, not as a number; a stored byte value throws
            // InvalidCastException here.
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set LightIntensity field value
        ///</summary>
        /// <param name="lightIntensity_">Nullable field value to be set</param>
        public void SetLightIntensity(Bool? lightIntensity_)
        {
            // Only a Bool, or null, can be stored; an intensity level has no representation in
            // this field.
            SetFieldValue(1, 0, lightIntensity_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the TurnSignalCancellation field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the TurnSignalCancellation field</returns>
        public Bool? GetTurnSignalCancellation()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set TurnSignalCancellation field value
        ///</summary>
        /// <param name="turnSignalCancellation_">Nullable field value to be set</param>
        public void SetTurnSignalCancellation(Bool? turnSignalCancellation_)
        {
            SetFieldValue(2, 0, turnSignalCancellation_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the BeamMode field value
        ///</summary>
        /// <returns>Returns nullable Bool representing the BeamMode field</returns>
        public Bool? GetBeamMode()
        {
            // BeamMode is also a Bool flag here, unlike the BikeLightBeamType array in the bike
            // light profile message.
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            Bool? value = (val != null) ? (Bool?)val : null;
            return value;
        }

        ///<summary>
        /// Set BeamMode field value
        ///</summary>
        /// <param name="beamMode_">Nullable field value to be set</param>
        public void SetBeamMode(Bool? beamMode_)
        {
            // Null clears the value in the same way as for the other flags.
            SetFieldValue(3, 0, beamMode_, Fit.SubfieldIndexMainField);
        }


        ///<summary>
        /// Retrieves the Checksum field value
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            // Only index 0 of the checksum field is read.
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException if the stored value falls outside 0 to 255.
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
            // Only index 0 of the pad field is read.
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if(val == null)
            {
                return null;
            }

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
