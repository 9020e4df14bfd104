/*
 * Read-only snapshot of a transfer: amount done, total, rate, and their unit.
 */
using System;

namespace Dorleren.Omt.Util.Progress
{
    [CLSCompliant(true)]
    public interface ITransferProgress
    {
        double Completed { get; }
        double Total { get; }
        double Rate { get; }
        Units Units { get; }
    }
}
