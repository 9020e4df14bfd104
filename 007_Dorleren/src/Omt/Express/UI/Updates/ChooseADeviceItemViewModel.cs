/*
 * Backs one selectable entry in a device-choice list: it holds a device, the name shown for it,
 * and an asynchronous install command. The constructor checks its inputs and takes the device and
 * its update group from a DeviceInstall. Running the command hands these, with the manifest
 * details, to the install launcher. When starting the install throws, the failure is logged, a
 * single-button modal is shown through the navigation service, and the exception is rethrown.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.Update;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.Map;
using NLog;
using Nito.AsyncEx;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class ChooseADeviceItemViewModel
    {
        public IClientDevice Device { get; }
        public string DisplayName { get; }
        public IAsyncCommand InstallCommand { get; }

        private readonly INavigationService m_navigationService;
        private readonly IInstallLauncher m_installLauncher;
        private readonly MapUpdateManifestDetails m_manifestDetails;
        private readonly UpdateGroup m_updateGroup;

        /// <summary>
        /// Both deviceInstall.Update and deviceInstall.Device must be non-null, because
        /// InstallAsync passes them to the launcher and DisplayName reads from Device.
        /// </summary>
        public ChooseADeviceItemViewModel(INavigationService navigationService, IInstallLauncher installLauncher, MapUpdateManifestDetails manifest, DeviceInstall deviceInstall)
        {
            if (navigationService == null)
            {
                throw new System.ArgumentNullException(nameof(navigationService));
            }
            if (installLauncher == null)
            {
                throw new System.ArgumentNullException(nameof(installLauncher));
            }
            if (deviceInstall == null)
            {
                throw new System.ArgumentNullException(nameof(deviceInstall));
            }
            if (deviceInstall.Update == null)
            {
                throw new System.ArgumentException("deviceInstall.Update can not be null");
            }
            if (deviceInstall.Device == null)
            {
                throw new System.ArgumentException("deviceInstall.Device can not be null");
            }

            m_updateGroup = deviceInstall.Update;
            m_navigationService = navigationService;
            Device = deviceInstall.Device;
            // Falls back to the model when the friendly name is null, empty or only whitespace;
            // e.g. FriendlyName "  " with Model "X1" shows "X1".
            DisplayName = string.IsNullOrWhiteSpace(Device.FriendlyName)
                ? Device.Model
                : Device.FriendlyName;
            m_manifestDetails = manifest;
            m_installLauncher = installLauncher;
            InstallCommand = new Adapters.AsyncCommand(InstallAsync);
        }

        private async Task InstallAsync(CancellationToken token)
        {
            try
            {
                await m_installLauncher.StartWebInstallAsync(Device, m_updateGroup, m_manifestDetails);

            }
            catch (System.Exception e)
            {
                Logger.Warn(e, $"Could not start web install.");
                // The modal shows the generic manifest-failure header and server-error text,
                // whatever the exception was.
                var message = MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.ServerError, Resources.OkButton);
                m_navigationService.ShowModal(message, true, ModalType.Generic);
                // Rethrowing after the modal sends the exception on to whatever awaits this task,
                // after the user has already been shown the error.
                throw;
            }
        }

        /// <summary>
        /// Static logger named after this class; the shown code uses it only for the
        /// install-failure warning.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
