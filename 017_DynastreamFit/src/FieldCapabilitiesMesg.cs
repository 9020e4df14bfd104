/*
 * Wraps a FieldCapabilities message and reads four of its fields: file type from field 0, message
 * number from 1, field number from 2 and scope from 4, each null when absent.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FieldCapabilities profile message.
    /// </summary>
    public class FieldCapabilitiesMesg : Mesg
    {
        public FieldCapabilitiesMesg() : base(Profile.GetMesg(MesgNum.FieldCapabilities))
        {
        }

        public FieldCapabilitiesMesg(Mesg mesg) : base(mesg)
        {
        }

        public File? GetFile()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            // Unboxes rather than converts, so the boxed value must be a byte or File; any other
            // boxed type throws InvalidCastException.
            return (val == null) ? (File?)null : (File?)val;
        }

        public ushort? GetMesgNum()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public byte? GetFieldNum()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }

        public byte? GetScope()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }
    }
}
