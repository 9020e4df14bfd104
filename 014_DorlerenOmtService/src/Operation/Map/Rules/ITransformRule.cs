/*
 * Takes a map update request and device IO and returns a request, which may be a different one.
 */
namespace Dorleren.Omt.Service.Operation.Map.Rules
{
	using System.Threading.Tasks;
	using Dorleren.Omt.Device.IO;

	public interface ITransformRule 
	{
		Task<IUpdateMapRequest> EvaluateAsync(IUpdateMapRequest request, IDeviceIO deviceIO);
	}
}
