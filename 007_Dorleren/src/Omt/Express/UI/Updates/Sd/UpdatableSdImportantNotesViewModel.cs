/*
 * View model for the important-notes step that comes before an SD card map update. On Continue, it
 * finds the device and volume manager for the card, works out the space the first map in the
 * response needs, and shows blocking modals for too little capacity, too little free space and the
 * EULA. If all checks pass, it navigates to the progress page. While it lives, it listens to the
 * card repository: if this card is disconnected, it shows a message and returns to the root.
 * Dispose removes that subscription. Back navigation is turned off for this page.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Networking;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.SdCardUpdateService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using DeviceManagement;
using Operations.SdCard;

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public class UpdatableSdImportantNotesViewModel : ViewModelBase, INavigateAware, IDisposable
    {
        private readonly INavigationService _navigationService;
        private readonly Func<IEnumerable<Uri>, EulaViewModel> _eulaVmFactory;
        private readonly IDeviceService _deviceService;
        private readonly UpdatableSdCardRepo _updatableSdCardRepo;
        private readonly UpdatableSdCard _updatableSdCard;
        private readonly SdCardUpdateResponse _sdCardUpdateResponse;
        private readonly UpdatableSdOperationProgressViewModel.Factory _progressVmFactory;


        public UpdatableSdImportantNotesViewModel(
            INavigationService navigationService,
            Func<IEnumerable<Uri>, EulaViewModel> eulaVmFactory,
            IDeviceService deviceService,
            UpdatableSdCardRepo updatableSdCardRepo,
            UpdatableSdCard updatableSdCard,
            SdCardUpdateResponse sdCardUpdateResponse,
            UpdatableSdOperationProgressViewModel.Factory progressVmFactory)
        {
            _navigationService = navigationService;
            _eulaVmFactory = eulaVmFactory;
            _deviceService = deviceService;
            _updatableSdCardRepo = updatableSdCardRepo;
            _updatableSdCard = updatableSdCard;
            _sdCardUpdateResponse = sdCardUpdateResponse;
            _progressVmFactory = progressVmFactory;

            ContinueCommand = new AsyncCommand(ContinueAsync);
            CancelCommand = new RelayCommand(Cancel);

            // This subscription keeps the repository holding this instance, so Dispose must remove
            // it. The Owned factory below lets the owner's disposal do that.
            _updatableSdCardRepo.UpdatableSdCardDisconnected += UpdatableSdCardRepo_UpdatableSdCardDisconnected;
        }

        public ICommand ContinueCommand { get; }
        public ICommand CancelCommand { get; }

        public void Dispose()
        {
            _updatableSdCardRepo.UpdatableSdCardDisconnected -= UpdatableSdCardRepo_UpdatableSdCardDisconnected;
        }

        /// <summary>
        /// The cancellation token is ignored. If no device or volume manager can be found for the
        /// card, the method returns with no message.
        /// </summary>
        private async Task ContinueAsync(CancellationToken _)
        {
            var device = _updatableSdCardRepo.GetDevice(_updatableSdCard);
            var volMgr = device == null ? null : _deviceService.GetVolumeManager(device);
            if (volMgr == null)
            {
                return;
            }

            // Only the first map in the response is checked and its EULA shown. The whole response
            // is still passed on to the progress page.
            var map = _sdCardUpdateResponse.Maps[0];

            // neededSpace is the net change in used space: bytes added minus bytes freed.
            // totalSize is the full size of all downloads. Example: removing an existing 100-byte
            // file and adding a 500-byte file whose 300-byte old copy exists gives neededSpace
            // -100 + 500 - 300 = 100 and totalSize 500.
            var neededSpace = 0L;
            var totalSize = 0L;

            // Files to remove that are already absent free nothing, so only existing ones are
            // subtracted.
            foreach (var fileToRemove in map.FilesToRemove)
            {
                if (await volMgr.FileExistsAsync(fileToRemove.FileName))
                {
                    neededSpace -= (long)await volMgr.GetFileSizeAsync(fileToRemove.FileName);
                }
            }

            foreach (var mapFile in map.Files)
            {
                // Single throws unless exactly one HTTP deliverable option exists for the file.
                // Its size is what gets downloaded.
                var option = mapFile.DeliverableOptions.Single(i => i.Type == UrlType.HTTP);
                neededSpace += option.SizeInBytes;
                totalSize += option.SizeInBytes;

                // An existing copy of the same file name will be replaced, so its size is credited
                // back.
                if (await volMgr.FileExistsAsync(mapFile.FileName))
                {
                    neededSpace -= (long)await volMgr.GetFileSizeAsync(mapFile.FileName);
                }
            }

            // If the downloads are larger than the whole card, no amount of deleting helps, so the
            // user only gets an OK message.
            if (totalSize > (long)await volMgr.GetCapacityAsync())
            {
                _navigationService.ShowModal(
                    MessageViewModel.CreateSingleOptionMessage(Resources.UnableToInstallUpdate, Resources.NotEnoughSpaceOnSdForMap, Resources.OkButton),
                    true);
                return;
            }

            // The second "are you sure" prompt only appears if the first was confirmed, because ||
            // short-circuits. Declining either one stops the update.
            if (neededSpace > (long)await volMgr.GetFreeSpaceAsync())
            {
                if (!_navigationService.ShowModal(
                        MessageViewModel.CreateMultiOptionMessage(
                            Resources.NotEnoughFreeSpace,
                            Resources.UpdatableSdNotEnoughSpace,
                            Resources.DeleteDataAndInstallUpdate,
                            Resources.Cancel),
                        true) ||
                    !_navigationService.ShowModal(
                        MessageViewModel.CreateMultiOptionMessage(
                            Resources.AreYouSure,
                            Resources.DeleteDataOnSdCard,
                            Resources.DeleteDataAndInstallUpdate,
                            Resources.Cancel),
                        true))
                {
                    return;
                }
            }

            // Declining the EULA modal stops the update without navigating.
            if (!_navigationService.ShowModal(_eulaVmFactory(map.EulaUrls.Select(i => new Uri(i))), true))
            {
                return;
            }

            _navigationService.Navigate(_progressVmFactory(device, _sdCardUpdateResponse));
        }

        private void Cancel()
        {
            _navigationService.GoBack();
        }

        /// <summary>
        /// Reacts only to the card this page was opened for; other cards disconnecting are ignored.
        /// </summary>
        private void UpdatableSdCardRepo_UpdatableSdCardDisconnected(UpdatableSdCard updatableSdCard)
        {
            if (_updatableSdCard == updatableSdCard)
            {
                _navigationService.ShowModal(MessageViewModel.CreateSingleOptionMessage(
                    Resources.SdCardConnectionLost,
                    Resources.SdCardConnectionLostBody,
                    Resources.OkButton), true);
                _navigationService.GoBackToRoot();
            }
        }

        #region INavigateAware

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        /// <summary>
        /// Both back routes are turned off here, so the page can be left only through its own
        /// commands or the disconnect handler.
        /// </summary>
        public bool CanGoBack => false;
        public bool CanGoBackToRoot => false;

        /// <summary>
        /// Always lets navigation leave this page.
        /// </summary>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Autofac factory. The Owned wrapper gives the caller control of this instance's lifetime,
        /// and disposing it runs Dispose.
        /// </summary>
        public delegate Owned<UpdatableSdImportantNotesViewModel> Factory(
            SdCardUpdateResponse sdCardUpdateResponse);
    }
}
