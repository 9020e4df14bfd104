/*
 * Wraps a FileCreator message and reads its software version from field 0 as a nullable ushort;
 * the device parser turns a null into "0" when it stores the version as text.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the FileCreator profile message.
    /// </summary>
    public class FileCreatorMesg : Mesg
    {
        public FileCreatorMesg() : base(Profile.GetMesg(MesgNum.FileCreator))
        {
        }

        public FileCreatorMesg(Mesg mesg) : base(mesg)
        {
        }

        public ushort? GetSoftwareVersion()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (ushort?)null : Convert.ToUInt16(val);
        }
    }
}
