/*
 * Outcome of a completable operation. Incomplete is zero, so uninitialized values read as
 * Incomplete.
 */
using System.ComponentModel;

namespace Dorleren.Omt.Express.Wizard
{
    [DefaultValue( Incomplete )]
    public enum CompletionStatus
    {
        Incomplete,
        RanToCompletion,
        Failed,
        Canceled,
        Aborted
    }
}
