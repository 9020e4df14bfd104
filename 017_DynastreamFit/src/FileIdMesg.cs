/*
 * Wraps the FileId message, the one type here that both reads and writes. Type, manufacturer,
 * product and serial number each have a setter that writes the same field its getter reads.
 * Product can also be read through subfield 0 of field 2, and creation time and number come from
 * fields 4 and 5.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FileId profile message.
    /// </summary>
    public class FileIdMesg : Mesg
    {
        public FileIdMesg() : base(Profile.GetMesg(MesgNum.FileId))
        {
        }

        public FileIdMesg(Mesg mesg) : base(mesg)
        {
        }

        /// <summary>
        /// As in FileCapabilitiesMesg, this hides object.GetType rather than overriding it, so the
        /// method that runs depends on the static type of the reference.
        /// </summary>
        public new File? GetType()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (File?)null : (File?)val;
        }

        public void SetType(File? value)
        {
            SetFieldValue(0, 0, value, Fit.SubfieldIndexMainField);
        }

        public ushort? GetManufacturer()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            // Convert.ToUInt16 accepts any boxed numeric type, but it throws OverflowException if
            // the value lies outside 0 to 65535.
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public void SetManufacturer(ushort? value)
        {
            SetFieldValue(1, 0, value, Fit.SubfieldIndexMainField);
        }

        public ushort? GetProduct()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public void SetProduct(ushort? value)
        {
            SetFieldValue(2, 0, value, Fit.SubfieldIndexMainField);
        }

        public ushort? GetDorlerenProduct()
        {
            // Reads the same field 2 as GetProduct but passes subfield index 0 instead of
            // Fit.SubfieldIndexMainField, which selects that subfield's interpretation.
            Object val = GetFieldValue(2, 0, 0);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public uint? GetSerialNumber()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (uint?)null : Convert.ToUInt32(val);
        }

        public void SetSerialNumber(uint? value)
        {
            SetFieldValue(3, 0, value, Fit.SubfieldIndexMainField);
        }

        public DateTime GetTimeCreated()
        {
            Object val = GetFieldValue(4, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? null : TimestampToDateTime(Convert.ToUInt32(val));
        }

        public ushort? GetNumber()
        {
            Object val = GetFieldValue(5, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }
    }
}
