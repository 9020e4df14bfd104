using System.Threading.Tasks;
using Networking.Omt.Dto.UniversalMaps;
using Operations.Map;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    public interface IDeviceSpaceManager
    {
        /// <summary>
        /// Checks device space and informs the user of if there is enough space to install the chart
        /// does nothing if uninstalling
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="option"> chart option</param>
        /// <param name="action">Install or Uninstall</param>
        Task<bool> EnoughSpaceAvailableForMap(MapItemViewModel viewModel, MapInstallOption option, MapAction action);
    }
}
