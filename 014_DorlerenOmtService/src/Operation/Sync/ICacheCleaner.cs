/*
 * Clears a device's cache asynchronously and returns a bool result.
 */
namespace Dorleren.Omt.Service.Operation.Sync
{
	using System.Threading.Tasks;
	using Dorleren.Omt.Device.DataTypes;

	public interface ICacheCleaner
	{
		Task<bool> ClearCacheAsync(IDevice device);
	}
}
