/*
 * Wraps a generic FIT message as CallbackDelay and reads its field 0 as a FIT timestamp, giving
 * null when the message lacks it.
 */
using System;

namespace Dynastream.Fit
{
    /// <summary>
    /// Implements the CallbackDelay profile message.
    /// </summary>
    public class CallbackDelayMesg : Mesg
    {
        public CallbackDelayMesg() : base(Profile.GetMesg(197))
        {
        }

        public CallbackDelayMesg(Mesg mesg) : base(mesg)
        {
        }

        public DateTime GetTrueUpTime()
        {
            Object val = GetFieldValue(0, 0, Fit.SubfieldIndexMainField);
            return (val == null) ? null : TimestampToDateTime(Convert.ToUInt32(val));
        }
    }
}
