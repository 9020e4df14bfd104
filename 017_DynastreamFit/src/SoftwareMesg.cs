/*
 * Wraps a Software message, reading its version from field 3 as a float and its part number from
 * field 5 as UTF-8 text.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Software profile message.
    /// </summary>
    public class SoftwareMesg : Mesg
    {
        public SoftwareMesg() : base(Profile.GetMesg(MesgNum.Software))
        {
        }

        public SoftwareMesg(Mesg mesg) : base(mesg)
        {
        }

        public float? GetVersion()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            // OnSoftwareMesg multiplies this value by 100 and rounds, so 3.1 is stored as major 3,
            // minor 10.
            return (val == null) ? (float?)null : Convert.ToSingle(val);
        }

        public String GetPartNumberAsString()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? null : System.Text.Encoding.UTF8.GetString((byte[])val, 0, ((byte[])val).Length - 1);
        }
    }
}
