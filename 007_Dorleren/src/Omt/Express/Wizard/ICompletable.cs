/*
 * Operation that raises Completed when done and exposes its status and exception. The generic form
 * adds a covariant result.
 */
using System;

namespace Dorleren.Omt.Express.Wizard
{
    public interface ICompletable
    {
        event EventHandler Completed;

        CompletionStatus Status { get; }
        bool IsCompleted { get; }
        Exception Exception { get; }
    }

    public interface ICompletable<out T> : ICompletable
    {
        T Result { get; }
    }
}
