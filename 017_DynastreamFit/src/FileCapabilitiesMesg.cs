/*
 * Wraps a FileCapabilities message and reads its file type, flags and maximum count, plus the
 * directory in field 2, which comes back either as bytes or as UTF-8 text.
 */
using System;
using System.Linq;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FileCapabilities profile message.
    /// </summary>
    public class FileCapabilitiesMesg : Mesg
    {
        public FileCapabilitiesMesg() : base(Profile.GetMesg(MesgNum.FileCapabilities))
        {
        }

        public FileCapabilitiesMesg(Mesg mesg) : base(mesg)
        {
        }

        /// <summary>
        /// The new modifier only hides object.GetType: a call through a Mesg or object reference
        /// still returns System.Type, not this File value.
        /// </summary>
        public new File? GetType()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (File?)null : (File?)val;
        }

        public byte? GetFlags()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }

        public byte[] GetDirectory()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // Both directory readers drop the array's final byte, so a 5-byte value yields 4 bytes
            // here and 4 decoded bytes in GetDirectoryAsString.
            return (val == null) ? null : ((byte[])val).Take(((byte[])val).Length - 1).ToArray();
        }

        public String GetDirectoryAsString()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? null : System.Text.Encoding.UTF8.GetString((byte[])val, 0, ((byte[])val).Length - 1);
        }

        public ushort? GetMaxCount()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }
    }
}
