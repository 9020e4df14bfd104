/*
 * Wraps a DeviceInfo message, built from its profile definition or from an existing Mesg, and
 * reads field 11 as a nullable byte battery status that is null when absent.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the DeviceInfo profile message.
    /// </summary>
    public class DeviceInfoMesg : Mesg
    {
        public DeviceInfoMesg() : base(Profile.GetMesg(MesgNum.DeviceInfo))
        {
        }

        public DeviceInfoMesg(Mesg mesg) : base(mesg)
        {
        }

        public byte? GetBatteryStatus()
        {
            Object val = GetFieldValue(11, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (byte?)null : Convert.ToByte(val);
        }
    }
}
