using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.Update;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// The last page of adding a device found for web-offered content: what is about to be
    /// installed on it. Install starts the install launcher's flow for the device being added;
    /// Cancel goes back to the root page.
    /// </summary>
    public class AddDlcDeviceViewModel : ViewModelBase
    {
        private readonly MapUpdateManifestDetails m_manifestDetails;
        private readonly UpdateGroup m_updateGroup;
        private readonly PendingItem m_pendingItem;
        private readonly IInstallLauncher m_installLauncher;
        private readonly INavigationService m_navigationService;

        public AddDlcDeviceViewModel(MapUpdateManifestDetails manifestDetails, UpdateGroup updateGroup, PendingItem pendingItem,
            IInstallLauncher installLauncher, INavigationService navigationService)
        {
            m_manifestDetails = manifestDetails ?? throw new ArgumentNullException(nameof(manifestDetails));
            m_updateGroup = updateGroup ?? throw new ArgumentNullException(nameof(updateGroup));
            m_pendingItem = pendingItem ?? throw new ArgumentNullException(nameof(pendingItem));
            m_installLauncher = installLauncher ?? throw new ArgumentNullException(nameof(installLauncher));
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));

            InstallCommand = new AsyncCommand(InstallAsync);
            CancelCommand = new RelayCommand(() => m_navigationService.GoBackToRoot());
        }

        public string UpdateName => m_manifestDetails.UpdateName;

        public string SourceName => m_manifestDetails.SourceName;

        public string DeviceName => m_pendingItem.Device?.FriendlyName;

        public ICommand InstallCommand { get; }

        public ICommand CancelCommand { get; }

        private async Task InstallAsync(CancellationToken token)
        {
            // Nothing was started (device not ready, EULAs declined, no content): back to the root.
            if (!await m_installLauncher.StartDlcInstallAsync(m_pendingItem.Device, m_updateGroup, m_manifestDetails))
            {
                m_navigationService.GoBackToRoot();
            }
        }
    }
}
