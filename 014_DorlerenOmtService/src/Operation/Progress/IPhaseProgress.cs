namespace Dorleren.Omt.Service.Operation.Progress
{
    using Util.Progress;

    /// <summary>
    /// Interface implemented by types that represent the progress of a part of a multi-phase operation.
    /// </summary>
    public interface IPhaseProgress : ITransferProgress
	{
		/// <summary>
		/// Transfer figures come from ITransferProgress; this adds the phase and content they
		/// belong to.
		/// </summary>
		Phase Phase { get; }                 // What phase of the operation is this progress associated with?
		string ContentIdentifier { get; }    // Optional description of what content of the operation is being operated on (such as which file, for downloading or uploading)
	}
}
