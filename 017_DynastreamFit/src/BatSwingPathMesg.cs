using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the BatSwingPath profile message.
    /// </summary>
    public class BatSwingPathMesg : Mesg
    {
        #region Fields
        /// <summary>
        /// Field numbers of the BatSwingPath message.
        /// </summary>
        public sealed class FieldDefNum
        {
            /// <summary>
            /// The knob and end positions are x, y and z triples in fields 0..5, read and written
            /// as signed 16-bit values.
            /// </summary>
            public const byte KnobPosx = 0;
            public const byte KnobPosy = 1;
            public const byte KnobPosz = 2;
            public const byte EndPosx = 3;
            public const byte EndPosy = 4;
            public const byte EndPosz = 5;
            public const byte Checksum = 252;
            public const byte Pad = 251;
            public const byte Invalid = 255;
        }
        #endregion

        /// <summary>
        /// BatSwingPathMesg constructor
        /// </summary>
        public BatSwingPathMesg() : base(Profile.GetMesg(238))
        {
        }

        /// <summary>
        /// BatSwingPathMesg constructor
        /// </summary>
        /// <param name="mesg">Existing Mesg to base message off of</param>
        public BatSwingPathMesg(Mesg mesg) : base(mesg)
        {
        }

        #region Methods

        #region Getters

        /// <summary>
        /// Retrieves the KnobPosx field
        /// </summary>
        /// <returns>Returns nullable short representing the KnobPosx field</returns>
        public short? GetKnobPosx()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // Convert.ToInt16 throws OverflowException for stored values outside -32768..32767
            // instead of wrapping them.
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the KnobPosy field
        /// </summary>
        /// <returns>Returns nullable short representing the KnobPosy field</returns>
        public short? GetKnobPosy()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the KnobPosz field
        /// </summary>
        /// <returns>Returns nullable short representing the KnobPosz field</returns>
        public short? GetKnobPosz()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the EndPosx field
        /// </summary>
        /// <returns>Returns nullable short representing the EndPosx field</returns>
        public short? GetEndPosx()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            // End positions use the same signed 16-bit range as knob positions. No scaling or
            // units are applied in this class.
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the EndPosy field
        /// </summary>
        /// <returns>Returns nullable short representing the EndPosy field</returns>
        public short? GetEndPosy()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the EndPosz field
        /// </summary>
        /// <returns>Returns nullable short representing the EndPosz field</returns>
        public short? GetEndPosz()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToInt16(val);
        }

        /// <summary>
        /// Retrieves the Checksum field
        /// </summary>
        /// <returns>Returns nullable byte representing the Checksum field</returns>
        public byte? GetChecksum()
        {
            Object val = GetFieldValue(252, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }

        /// <summary>
        /// Retrieves the Pad field
        /// </summary>
        /// <returns>Returns nullable byte representing the Pad field</returns>
        public byte? GetPad()
        {
            Object val = GetFieldValue(251, 0, Fit.SubfieldIndexMainField);
            if (val == null)
            {
                return null;
            }
            return Convert.ToByte(val);
        }
        #endregion

        #region Setters

        /// <summary>
        /// Set KnobPosx field
        /// </summary>
        /// <param name="knobPosx_">Nullable field value to be set</param>
        public void SetKnobPosx(short? knobPosx_)
        {
            // A null position is passed on to SetFieldValue as is. Each axis is set on its own, so
            // a point can be left partly filled.
            SetFieldValue(0, 0, knobPosx_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set KnobPosy field
        /// </summary>
        /// <param name="knobPosy_">Nullable field value to be set</param>
        public void SetKnobPosy(short? knobPosy_)
        {
            SetFieldValue(1, 0, knobPosy_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set KnobPosz field
        /// </summary>
        /// <param name="knobPosz_">Nullable field value to be set</param>
        public void SetKnobPosz(short? knobPosz_)
        {
            SetFieldValue(2, 0, knobPosz_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set EndPosx field
        /// </summary>
        /// <param name="endPosx_">Nullable field value to be set</param>
        public void SetEndPosx(short? endPosx_)
        {
            SetFieldValue(3, 0, endPosx_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set EndPosy field
        /// </summary>
        /// <param name="endPosy_">Nullable field value to be set</param>
        public void SetEndPosy(short? endPosy_)
        {
            SetFieldValue(4, 0, endPosy_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set EndPosz field
        /// </summary>
        /// <param name="endPosz_">Nullable field value to be set</param>
        public void SetEndPosz(short? endPosz_)
        {
            SetFieldValue(5, 0, endPosz_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Checksum field
        /// </summary>
        /// <param name="checksum_">Nullable field value to be set</param>
        public void SetChecksum(byte? checksum_)
        {
            // Checksum is stored only as given. Nothing in this class computes it from the other
            // fields.
            SetFieldValue(252, 0, checksum_, Fit.SubfieldIndexMainField);
        }

        /// <summary>
        /// Set Pad field
        /// </summary>
        /// <param name="pad_">Nullable field value to be set</param>
        public void SetPad(byte? pad_)
        {
            SetFieldValue(251, 0, pad_, Fit.SubfieldIndexMainField);
        }
        #endregion
        #endregion // Methods
    }
}
