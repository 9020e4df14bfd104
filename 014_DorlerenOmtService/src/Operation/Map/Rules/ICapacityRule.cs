/*
 * Checks a map update request against its projection and device IO and returns a capacity
 * evaluation.
 */
namespace Dorleren.Omt.Service.Operation.Map.Rules
{
	using System.Threading.Tasks;
	using Dorleren.Omt.Device.IO;

	public interface ICapacityRule
	{
		Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO);
	}
}
