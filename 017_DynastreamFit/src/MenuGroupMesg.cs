/*
 * Wraps a MenuGroup message, reading its own index from field 254 and its parent's index from
 * field 0.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the MenuGroup profile message.
    /// </summary>
    public class MenuGroupMesg : Mesg
    {
        public MenuGroupMesg() : base(Profile.GetMesg(MesgNum.MenuGroup))
        {
        }

        public MenuGroupMesg(Mesg mesg) : base(mesg)
        {
        }

        public ushort? GetMessageIndex()
        {
            // The device parser replaces a null here with ushort.MaxValue, and it treats a parent
            // of ushort.MaxValue as no parent.
            Object val = GetFieldValue(254, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }

        public ushort? GetParentIndex()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }
    }
}
