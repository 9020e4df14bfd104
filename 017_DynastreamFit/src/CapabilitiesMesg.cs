/*
 * Wraps a generic FIT message as Capabilities and reads fields 23 and 24 as nullable values, null
 * where the message lacks them.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the Capabilities profile message.
    /// </summary>
    public class CapabilitiesMesg : Mesg
    {
        public CapabilitiesMesg() : base(Profile.GetMesg(MesgNum.Capabilities))
        {
        }

        public CapabilitiesMesg(Mesg mesg) : base(mesg)
        {
        }

        public uint? GetConnectivitySupported()
        {
            Object val = GetFieldValue(23, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (uint?)null : Convert.ToUInt32(val);
        }

        public Bool? GetWifiSupported()
        {
            Object val = GetFieldValue(24, 0, Fit.SubfieldIndexMainField);
            // The value is unboxed straight to Bool?, so what is stored must already be a Bool.
            return (val == null) ? (Bool?)null : (Bool?)val;
        }
    }
}
