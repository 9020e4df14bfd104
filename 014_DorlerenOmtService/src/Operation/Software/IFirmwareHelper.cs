/*
 * Detects firmware wrappers and strips headers from src into dest, asynchronously.
 */
namespace Dorleren.Omt.Service.Operation.Software
{
	using System.Threading.Tasks;

	public interface IFirmwareHelper
	{
		Task<int> StripFirmwareHeaderAsync(string src, string dest, bool isAnt);

		Task<bool> FirmwareHasWrapperAsync(string src);
	}
}
