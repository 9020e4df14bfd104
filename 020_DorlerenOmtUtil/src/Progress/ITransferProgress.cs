namespace Dorleren.Omt.Util.Progress
{
    using System;

    [CLSCompliant(true)]
    public interface ITransferProgress
    {
        /// <summary>
        /// Measured in the unit given by Units; with Bytes, Completed over Total gives the fraction
        /// done.
        /// </summary>
        double Completed { get;  }

        double Total { get; }

        /// <summary>
        /// Should be bytes/second, which can be used to estimate
        /// time to completion.
        /// </summary>
        double Rate { get; }

        Units Units { get; }
    }

    [CLSCompliant(true)]
    public enum Units
    {
        /// <summary>
        /// Zero is the default value, so an unset Units reads as Indeterminate.
        /// </summary>
        Indeterminate = 0,

        Bytes = 1,

        Percentage = 2
    }
}
