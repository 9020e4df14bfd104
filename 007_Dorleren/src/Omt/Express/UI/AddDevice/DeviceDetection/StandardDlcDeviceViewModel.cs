/*
 * Adds a detected device for the map and DLC content described by a manifest. AddDeviceAsync
 * checks that the device can communicate, reads it, and passes the result to OnAddDeviceAsync.
 * That method checks that the device supports the kinds of content the manifest offers, fetches
 * the matching update behind a wait modal, confirms the update really holds content, and then
 * opens the add wizard. A server or lookup failure shows a message and goes back to the root,
 * while incompatible content goes back to the device chooser. Two flags, computed once in the
 * constructor from the manifest endpoints, drive every one of these checks.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Updates;
using Dorleren.Omt.Express.UI.Updates.Map;
using Dorleren.Omt.Express.UI.Updates.WebInstall;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Update.Map;
using Autofac.Features.OwnedInstances;
using NLog;
using Resources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class StandardDlcDeviceViewModel : StandardDeviceViewModel
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceService m_deviceService;
        private readonly INavigationService m_navigationService;
        private readonly PendingItem m_pendingItem;
        private readonly Func<IDeviceInfo, NotConnectedViewModel> m_notConnectedVmFactory;
        private readonly Func<MapUpdateManifestDetails, UpdateGroup, Owned<AddDlcDeviceViewModel>> m_addWizardFactory;
        private readonly MapUpdateManifestDetails m_manifestDetails;
        private readonly WebInstallHelper m_webInstallHelper;
        /// <summary>
        /// Content name used in the incompatibility message; it falls back to Resources.Unknown
        /// when the manifest name is blank or whitespace.
        /// </summary>
        private readonly string m_contentName;
        private readonly bool m_hasMapUpdates;
        private readonly bool m_hasDlcUpdates;

        public StandardDlcDeviceViewModel(IDetailedDeviceInfo device, IDeviceService deviceService, IDeviceRepository deviceRepository, INavigationService navigationService, PendingItem pendingItem, Func<IDeviceInfo, NotConnectedViewModel> notConnectedVmFactory, Func<MapUpdateManifestDetails, UpdateGroup, Owned<AddDlcDeviceViewModel>> addWizardFactory, MapUpdateManifestDetails manifestDetails, WebInstallHelper webInstallHelper) : base(device, deviceService, deviceRepository, navigationService, pendingItem, notConnectedVmFactory)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }
            if (navigationService == null)
            {
                throw new ArgumentNullException("navigationService");
            }
            if (pendingItem == null)
            {
                throw new ArgumentNullException("pendingItem");
            }
            if (notConnectedVmFactory == null)
            {
                throw new ArgumentNullException("notConnectedVmFactory");
            }
            if (addWizardFactory == null)
            {
                throw new ArgumentNullException("addWizardFactory");
            }
            if (manifestDetails == null)
            {
                throw new ArgumentNullException("manifestDetails");
            }
            if (webInstallHelper == null)
            {
                throw new ArgumentNullException("webInstallHelper");
            }
            m_deviceService = deviceService;
            m_navigationService = navigationService;
            m_pendingItem = pendingItem;
            m_notConnectedVmFactory = notConnectedVmFactory;
            m_addWizardFactory = addWizardFactory;
            m_manifestDetails = manifestDetails;
            m_webInstallHelper = webInstallHelper;
            m_contentName = manifestDetails.UpdateName;
            if (string.IsNullOrWhiteSpace(m_contentName))
            {
                m_contentName = Resources.Unknown;
            }
            // Any non-blank endpoint counts as offering content here, even if it is not a valid
            // URI; GetUpdateAsync checks that later and returns null, which is reported as a
            // server error.
            m_hasMapUpdates = !string.IsNullOrWhiteSpace(manifestDetails.MapUpdateEndpoint);
            m_hasDlcUpdates = !string.IsNullOrWhiteSpace(manifestDetails.DlcEndpoint);
        }

        protected override async Task AddDeviceAsync(CancellationToken token)
        {
            try
            {
                IsProcessing = true;
                NotConnectedViewModel notConnectedVm = m_notConnectedVmFactory(Device);
                // The not-connected modal is shown only when communication is not ready, and the
                // add aborts only if that modal returns false; if it returns true, the device is
                // read anyway.
                if (!(await Device.IsCommunicationReadyAsync(m_deviceService)) && !m_navigationService.ShowModal(notConnectedVm, true, ModalType.Generic))
                {
                    Logger.Info("Device or ANT stick not connected, aborting add device.");
                    return;
                }
                ReadDeviceRequest request = new ReadDeviceRequest();
                request.DeviceInfo = Device;
                request.Locale = LocaleHelper.GetDorlerenLocale();
                var readResult = await m_deviceService.ReadDeviceAsync(request);
                // The read device is wrapped with a default DeviceSettings value before the
                // compatibility checks run.
                ClientDevice clientDevice = new ClientDevice(readResult.Device, default(DeviceSettings));
                await OnAddDeviceAsync(clientDevice);
            }
            finally
            {
                // Clears the busy flag even when reading throws or the add is abandoned early.
                IsProcessing = false;
            }
        }

        private async Task OnAddDeviceAsync(IClientDevice device)
        {
            // Content counts as compatible if at least one offered kind matches the device.
            // Example: a manifest with only a DLC endpoint and a device that supports maps but not
            // POI gives false, so the incompatibility message is shown.
            bool hasCompatibleContent = (m_hasMapUpdates && device.Device.SupportsMaps()) || (m_hasDlcUpdates && device.Device.SupportsPOI());
            if (!hasCompatibleContent)
            {
                ShowIncompatibleFailure();
                return;
            }
            // The task is started before the wait modal so the modal can observe it; if ShowModal
            // returns false, the add is abandoned without recording the device.
            Task<UpdateGroup> task = GetUpdateAsync(device);
            WaitModalViewModel vm = new WaitModalViewModel(task);
            if (!m_navigationService.ShowModal(vm, false, ModalType.Generic))
            {
                return;
            }
            // The pending item gets the device only after the wait modal returns true, before the
            // update result is checked.
            m_pendingItem.Device = device;
            UpdateGroup updateGroup;
            try
            {
                // Awaiting the task again rethrows any fault from the web-install lookup, so that
                // fault is handled here.
                updateGroup = await task;
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Unable to get update for new device");
                MessageViewModel serverErrorVm = MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.ServerError, Resources.OkButton);
                m_navigationService.ShowModal(serverErrorVm, true, ModalType.Generic);
                m_navigationService.GoBackToRoot(null);
                return;
            }
            // A null group comes from GetUpdateAsync when an endpoint fails to parse or the
            // install has no update; it gets the same server-error message as an exception.
            if (updateGroup == null)
            {
                MessageViewModel noUpdateVm = MessageViewModel.CreateSingleOptionMessage(Resources.GenericManifestFailureHeader, Resources.ServerError, Resources.OkButton);
                m_navigationService.ShowModal(noUpdateVm, true, ModalType.Generic);
                m_navigationService.GoBackToRoot(null);
                return;
            }
            // Every offered kind must have content. Example: both endpoints set, DLC downloadables
            // present, but no map with any DeviceMapUpdate content gives true. A map with no
            // MapUpdate counts as empty.
            bool hasMissingContent = (m_hasDlcUpdates && !updateGroup.DlcUpdates.Any((DlcUpdate x) => x.Downloadables.Any())) || (m_hasMapUpdates && !updateGroup.Maps.Any((MapItem x) => x.MapUpdate?.DeviceMapUpdate?.AllContent.Any() ?? false));
            if (hasMissingContent)
            {
                ShowIncompatibleFailure();
                return;
            }
            // The wizard is built from the same manifest and update group and passed to navigation
            // as an Owned instance.
            Owned<AddDlcDeviceViewModel> dlcVm = m_addWizardFactory(m_manifestDetails, updateGroup);
            m_navigationService.Navigate<AddDlcDeviceViewModel>(dlcVm, null);
        }

        /// <summary>
        /// When both endpoints are set, both are queried together.
        /// </summary>
        private async Task<UpdateGroup> GetUpdateAsync(IClientDevice device)
        {
            Task<DeviceInstall> task = null;
            Uri mapUpdateUri = null;
            Uri dlcUri = null;
            // A blank endpoint leaves its URI null. An endpoint that is set but not absolute makes
            // the whole lookup return null instead of querying only the other endpoint.
            if (m_hasMapUpdates)
            {
                if (!Uri.TryCreate(m_manifestDetails.MapUpdateEndpoint, UriKind.Absolute, out mapUpdateUri))
                {
                    return null;
                }
            }
            if (m_hasDlcUpdates)
            {
                if (!Uri.TryCreate(m_manifestDetails.DlcEndpoint, UriKind.Absolute, out dlcUri))
                {
                    return null;
                }
            }
            if (mapUpdateUri != null || dlcUri != null)
            {
                task = m_webInstallHelper.GetDeviceInstallAsync(device, mapUpdateUri, dlcUri);
            }
            // With neither flag set, both URIs stay null and no request is made.
            if (task == null)
            {
                return null;
            }
            // A null install result yields a null group, which the caller reports as a server
            // error.
            return (await task)?.Update;
        }

        /// <summary>
        /// Shows the incompatibility message naming the content, then returns to
        /// ChooseADeviceViewModel rather than to the root.
        /// </summary>
        private void ShowIncompatibleFailure()
        {
            MessageViewModel vm = MessageViewModel.CreateSingleOptionMessage(Resources.IncompatibleDevice, string.Format(Resources.ContentIsNotCompatible, m_contentName), Resources.GoBack);
            m_navigationService.ShowModal(vm, true, ModalType.Generic);
            m_navigationService.GoBackToType(typeof(ChooseADeviceViewModel));
        }
    }
}
