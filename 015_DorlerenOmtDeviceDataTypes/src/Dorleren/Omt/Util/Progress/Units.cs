/*
 * Names the unit that a progress reading's Completed, Total and Rate values are in.
 */
using System;

namespace Dorleren.Omt.Util.Progress
{
    [CLSCompliant(true)]
    public enum Units
    {
        Indeterminate = 0,
        Bytes,
        Percentage
    }
}
