/*
 * Starts installing an update group on a client device from map manifest details, by either of two
 * routes.
 */
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Updates.Map;

namespace Dorleren.Omt.Express.Update
{
    public interface IInstallLauncher
    {
        /// <summary>
        /// Only this route reports an outcome, as a bool.
        /// </summary>
        Task<bool> StartDlcInstallAsync(IClientDevice device,
                                        UpdateGroup updateGroup,
                                        MapUpdateManifestDetails manifestDetails);

        Task StartWebInstallAsync(IClientDevice device,
                                  UpdateGroup updateGroup,
                                  MapUpdateManifestDetails manifestDetails);
    }
}
