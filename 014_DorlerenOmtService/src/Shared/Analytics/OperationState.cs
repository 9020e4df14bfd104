namespace Dorleren.Omt.Service.Shared.Analytics
{
    /// <summary>
    /// Started is 0, so a state that was never set reads as Started.
    /// </summary>
    public enum OperationState
    {
        Started,
        Running,        // Recurring entries should have the same start-->  performance timer to show time elapsed for the operation
        Succeeded,
        Failed,
        Cancelled
    }
}
