/*
 * Wraps a MesgCapabilities message and reads the file type, the message number and field 3, either
 * as a plain count or through one of its subfields.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MesgCapabilities profile message.
    /// </summary>
    public class MesgCapabilitiesMesg : Mesg
    {
        public MesgCapabilitiesMesg() : base(Profile.GetMesg(MesgNum.MesgCapabilities))
        {
        }

        public MesgCapabilitiesMesg(Mesg mesg) : base(mesg)
        {
        }

        public File? GetFile()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (File?)null : (File?)val;
        }

        public ushort? GetMesgNum()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public ushort? GetCount()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public ushort? GetMaxPerFileType()
        {
            // Reads the same field 3 as GetCount but with subfield index 2, so the two methods
            // differ only in which interpretation of the stored value they request.
            Object val = GetFieldValue(3, 0, 2);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }
    }
}
