using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the RoutingProfile profile message.
    /// </summary>
    public class RoutingProfileMesg : Mesg
    {
        #region Fields
        #endregion

        /// <summary>
        /// Field Numbers for <see cref="RoutingProfileMesg"/>
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// These numbers must match the literals passed to GetFieldValue and SetFieldValue
            /// below. The accessors do not use these constants, so renumbering one here leaves its
            /// accessor on the old field.
            /// </summary>
            public const byte MessageIndex = 254;
            public const byte Mode = 0;
            public const byte GuidanceMode = 1;
            public const byte LockOnRoad = 2;
            public const byte Avoidance = 3;
            public const byte RecalculateMode = 4;
            public const byte CourseNavigationEnabled = 5;
            public const byte TurnGuidancePopup = 6;
            /// <summary>
            /// Checksum is 252 and Pad is 251 in every message class in this set. The message's own
            /// fields count up from 0.
            /// </summary>
            public const byte Checksum = 252;
            public const byte Pad = 251;
            /// <summary>
            /// Invalid is 255 (byte.MaxValue), which is outside every field number listed above.
            /// </summary>
            public const byte Invalid = byte.MaxValue;
        }

        #region Constructors
        /// <summary>
        /// Starts from the RoutingProfile definition that Profile.GetMesg returns, so the message
        /// carries that definition's field set.
        /// </summary>
        public RoutingProfileMesg() : base(Profile.GetMesg(MesgNum.RoutingProfile))
        {
        }

        /// <summary>
        /// Wraps a Mesg that is already built, such as one decoded without knowing its kind, so the
        /// typed accessors below can read it.
        /// </summary>
        public RoutingProfileMesg(Mesg mesg) : base(mesg)
        {
        }
        #endregion // Constructors

        #region Methods
        ///<summary>
        /// Retrieves the MessageIndex field
        ///</summary>
        /// <returns>Returns nullable ushort representing the MessageIndex field</returns>
        public ushort? GetMessageIndex()
        {
            // A null from GetFieldValue means the field holds no value. It is returned as null
            // without being converted.
            object val = GetFieldValue(254, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToUInt16 accepts any boxed numeric type, which an unboxing cast would not.
            // It throws OverflowException for a value below 0 or above 65535.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set MessageIndex field
        /// </summary>
        /// <param name="messageIndex_">Nullable field value to be set</param>
        public void SetMessageIndex(ushort? messageIndex_)
        {
            SetFieldValue(254, 0, messageIndex_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Mode field
        ///</summary>
        /// <returns>Returns nullable RoutingMode enum representing the Mode field</returns>
        public RoutingMode? GetMode()
        {
            object val = GetFieldValue(0, 0,Fit.SubfieldIndexMainField);
            // Unboxing to an enum works only when the boxed value is that enum or its exact
            // underlying integral type. Any other boxed type throws InvalidCastException.
            RoutingMode? value = val == null ? (RoutingMode?)null : (RoutingMode)val;
            return value;
        }

        /// <summary>
        /// Set Mode field
        /// </summary>
        /// <param name="mode_">Nullable field value to be set</param>
        public void SetMode(RoutingMode? mode_)
        {
            // A null argument is passed to SetFieldValue unchanged, and SetFieldValue decides what
            // happens to the stored field.
            SetFieldValue(0, 0, mode_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the GuidanceMode field
        ///</summary>
        /// <returns>Returns nullable GuidanceMode enum representing the GuidanceMode field</returns>
        public GuidanceMode? GetGuidanceMode()
        {
            object val = GetFieldValue(1, 0,Fit.SubfieldIndexMainField);
            GuidanceMode? value = val == null ? (GuidanceMode?)null : (GuidanceMode)val;
            return value;
        }

        /// <summary>
        /// Set GuidanceMode field
        /// </summary>
        /// <param name="guidanceMode_">Nullable field value to be set</param>
        public void SetGuidanceMode(GuidanceMode? guidanceMode_)
        {
            SetFieldValue(1, 0, guidanceMode_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the LockOnRoad field
        ///</summary>
        /// <returns>Returns nullable Bool enum representing the LockOnRoad field</returns>
        public Bool? GetLockOnRoad()
        {
            object val = GetFieldValue(2, 0,Fit.SubfieldIndexMainField);
            // Same unboxing rule as the enum getters above: the stored value must be boxed as Bool
            // or its exact underlying type.
            Bool? value = val == null ? (Bool?)null : (Bool)val;
            return value;
        }

        /// <summary>
        /// Set LockOnRoad field
        /// </summary>
        /// <param name="lockOnRoad_">Nullable field value to be set</param>
        public void SetLockOnRoad(Bool? lockOnRoad_)
        {
            SetFieldValue(2, 0, lockOnRoad_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Avoidance field
        ///</summary>
        /// <returns>Returns nullable ushort representing the Avoidance field</returns>
        public ushort? GetAvoidance()
        {
            object val = GetFieldValue(3, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // A stored 0 comes back as 0. Only a null from GetFieldValue becomes null here.
            return Convert.ToUInt16(val);
        }

        /// <summary>
        /// Set Avoidance field
        /// </summary>
        /// <param name="avoidance_">Nullable field value to be set</param>
        public void SetAvoidance(ushort? avoidance_)
        {
            SetFieldValue(3, 0, avoidance_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the RecalculateMode field
        ///</summary>
        /// <returns>Returns nullable RecalculateMode enum representing the RecalculateMode field</returns>
        public RecalculateMode? GetRecalculateMode()
        {
            object val = GetFieldValue(4, 0,Fit.SubfieldIndexMainField);
            RecalculateMode? value = val == null ? (RecalculateMode?)null : (RecalculateMode)val;
            return value;
        }

        /// <summary>
        /// Set RecalculateMode field
        /// </summary>
        /// <param name="recalculateMode_">Nullable field value to be set</param>
        public void SetRecalculateMode(RecalculateMode? recalculateMode_)
        {
            SetFieldValue(4, 0, recalculateMode_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the CourseNavigationEnabled field
        ///</summary>
        /// <returns>Returns nullable Bool enum representing the CourseNavigationEnabled field</returns>
        public Bool? GetCourseNavigationEnabled()
        {
            object val = GetFieldValue(5, 0,Fit.SubfieldIndexMainField);
            Bool? value = val == null ? (Bool?)null : (Bool)val;
            return value;
        }

        /// <summary>
        /// Set CourseNavigationEnabled field
        /// </summary>
        /// <param name="courseNavigationEnabled_">Nullable field value to be set</param>
        public void SetCourseNavigationEnabled(Bool? courseNavigationEnabled_)
        {
            SetFieldValue(5, 0, courseNavigationEnabled_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the TurnGuidancePopup field
        ///</summary>
        /// <returns>Returns nullable Bool enum representing the TurnGuidancePopup field</returns>
        public Bool? GetTurnGuidancePopup()
        {
            object val = GetFieldValue(6, 0,Fit.SubfieldIndexMainField);
            Bool? value = val == null ? (Bool?)null : (Bool)val;
            return value;
        }

        /// <summary>
        /// Set TurnGuidancePopup field
        /// </summary>
        /// <param name="turnGuidancePopup_">Nullable field value to be set</param>
        public void SetTurnGuidancePopup(Bool? turnGuidancePopup_)
        {
            SetFieldValue(6, 0, turnGuidancePopup_, Fit.SubfieldIndexMainField);
        }
        
        ///<summary>
        /// Retrieves the Checksum field
        ///</summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            object val = GetFieldValue(252, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            // Convert.ToByte throws OverflowException for a value below 0 or above 255.
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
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
            object val = GetFieldValue(251, 0,Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }

            return Convert.ToByte(val);
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }

        #endregion // Methods
    } // Class
} // namespace
