namespace Dorleren.Omt.Service.Operation
{
	using Dorleren.Omt.Service.Device;

	/// <summary>
	/// Exposes only the target device; any further request data lives in the implementing types.
	/// </summary>
	public interface IOperationRequest
	{
		/******************************
        * Type of method expected on requests to be handled by OperationManager
        */
		IDetailedDevice Device { get; }
	}
}
