/*
 * Wraps a MenuItem message, reading the message number, field number, parent index and
 * applicability from fields 0 to 3 as nullable integers.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MenuItem profile message.
    /// </summary>
    public class MenuItemMesg : Mesg
    {
        public MenuItemMesg() : base(Profile.GetMesg(MesgNum.MenuItem))
        {
        }

        public MenuItemMesg(Mesg mesg) : base(mesg)
        {
        }

        public ushort? GetMessageNumber()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public byte? GetFieldNumber()
        {
            Object val = GetFieldValue(1, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }

        public ushort? GetParentIndex()
        {
            Object val = GetFieldValue(2, 0, Fit.SubfieldIndexMainField);
            // Unlike MenuGroupMesg, which keeps the parent index in field 0, a menu item keeps it
            // in field 2, after the message and field numbers.
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public byte? GetApplicability()
        {
            Object val = GetFieldValue(3, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }
    }
}
