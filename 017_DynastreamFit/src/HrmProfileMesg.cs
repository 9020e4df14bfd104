/*
 * Wraps an HrmProfile message and reads field 0 as a nullable Bool by direct unboxing; the device
 * parser uses it to set HasHeartRateMonitor.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the HrmProfile profile message.
    /// </summary>
    public class HrmProfileMesg : Mesg
    {
        public HrmProfileMesg() : base(Profile.GetMesg(MesgNum.HrmProfile))
        {
        }

        public HrmProfileMesg(Mesg mesg) : base(mesg)
        {
        }

        public Bool? GetEnabled()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? (Bool?)null : (Bool?)val;
        }
    }
}
