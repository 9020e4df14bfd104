/*
 * Runs the dashboard for one device. The constructor subscribes to consent and purchase messages,
 * SD card connect and disconnect events and device-list changes, then starts LoadAsync as the
 * LoadingTask. LoadAsync waits on upload consent, builds primary and secondary pods from the
 * device's capabilities, calls OnAppear on the primary pods, re-checks sync consent and then
 * checks whether the device lacks OAuth or Wi-Fi credentials. The handlers keep the view in step
 * with the hardware: a device with the same unit id replaces _device, and SD card events add or
 * remove the SD card link pod under the primary pod lock. Dispose removes each subscription the
 * constructor made.
 */
using Autofac.Features.Indexed;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO.DotNet;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Consent;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.DataTypes;
using Dorleren.Omt.Service.Settings;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Util;
using Networking;
using Networking.Connect.Dto.UserProfileService;
using Networking.Omt.Dto.UnitService;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WBL.Proto.Oauth;
using DeviceSettings = Dorleren.Omt.Service.Settings.DeviceSettings;
using TEA = Dorleren.Omt.Express.UI.Wifi.TEA;
using ConsentType = Dorleren.Omt.Service.Consent.ConsentType;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Pods are registered through the base class's AddPod. The two pod indexes go to the base
    /// constructor and are not stored here.
    /// </summary>
    public class DeviceDashboardViewModel : DashboardViewModel
    {
        /// <summary>
        /// Not readonly because DevicesChanged and the Device setter swap in a new instance. Every
        /// handler filters on the UnitId of whichever instance is current.
        /// </summary>
        IClientDevice _device;
        private readonly IOperationService _operationService;
        private readonly INavigationService _navigationService;
        private readonly IConsentManager _consentManager;
        private readonly ISubService _subService;
        private readonly IDeviceRepository _deviceRepo;
        private readonly IConsentRuleManager _consentRuleManager;
        private readonly IErrorDialogHelper _errorDialogHelper;
        /// <summary>
        /// Each call builds a new owned ManageDeviceViewModel for the given config, and that
        /// instance is handed straight to navigation.
        /// </summary>
        private readonly Func<ManageDeviceConfig, Owned<ManageDeviceViewModel>> _manageDeviceViewFactory;
        private readonly ManageAppsViewModel.Factory _manageAppsFactory;
        /// <summary>
        /// The two read operations differ only in result type: Data is used for the OAuth
        /// credential read and SetupDevice for the ConnectConfig read.
        /// </summary>
        private readonly Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<Data>> _readDataDataTypeOpFunc;
        private readonly Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<SetupDevice>> _readSetupDeviceDataTypeOpFunc;
        private readonly Func<IClientDevice, LteNoConnectAccountViewModel> _lteNoConnectAccountVmFunc;
        /// <summary>
        /// Raises the SD card connect and disconnect events and finds the card attached to a
        /// device.
        /// </summary>
        private readonly UpdatableSdCardRepo _updatableSdCardRepo;
        private readonly UpdatableSdCardLinkPodViewModel.Factory _sdCardPodFactory;
        private readonly ConnectAccount _connectAccount;
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        public DeviceDashboardViewModel(
                                        IClientDevice device,
                                        IDeviceRepository deviceRepo,
                                        IErrorDialogHelper errorDialogHelper,
                                        IOperationService operationService,
                                        INavigationService navigationService,
                                        IConsentManager consentManager,
                                        ISubService subService,
                                        Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<Data>> readDataDataTypeOpFunc,
                                        Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<SetupDevice>> readSetupDeviceDataTypeOpFunc,
                                        Func<IClientDevice, LteNoConnectAccountViewModel> lteNoConnectAccountVmFunc,
                                        Func<ManageDeviceConfig, Owned<ManageDeviceViewModel>> manageDeviceViewFactory,
                                        IIndex<Type, ISecondaryPod> secondaryPodIndex,
                                        IIndex<Type, IPrimaryPod> primaryPodIndex,
                                        IConsentRuleManager consentRuleManager,
                                        UpdatableSdCardRepo updatableSdCardRepo,
                                        UpdatableSdCardLinkPodViewModel.Factory sdCardPodFactory,
                                        ManageAppsViewModel.Factory manageAppsFactory,
                                        Optional<ConnectAccount> connectAccount) : base(navigationService, primaryPodIndex, secondaryPodIndex)
        {
            _device = device;

            _operationService = operationService;
            _navigationService = navigationService;
            _consentManager = consentManager;
            _subService = subService;
            _deviceRepo = deviceRepo;
            _consentRuleManager = consentRuleManager;
            _errorDialogHelper = errorDialogHelper;
            _manageDeviceViewFactory = manageDeviceViewFactory;
            _manageAppsFactory = manageAppsFactory;
            _readDataDataTypeOpFunc = readDataDataTypeOpFunc;
            _readSetupDeviceDataTypeOpFunc = readSetupDeviceDataTypeOpFunc;
            _lteNoConnectAccountVmFunc = lteNoConnectAccountVmFunc;
            _updatableSdCardRepo = updatableSdCardRepo;
            _sdCardPodFactory = sdCardPodFactory;
            // The optional value is read once here. It stays null when there is no account, and
            // InitializeSecondaryPods then skips the Connect pod.
            _connectAccount = connectAccount.Value;

            // Subscribing before LoadAsync starts means messages that arrive while loading are
            // still handled. The repo events keep a reference to this instance until Dispose
            // removes them.
            _subService.SubscribeAsync<ConsentsRequiredMessage>(OnConsentsRequiredMessageAsync);
            _subService.Subscribe<PurchaseAssociatedToUnitMessage>(OnPurchaseAssociatedToUnit);
            _updatableSdCardRepo.UpdatableSdCardConnected += OnUpdatableSdCardConnected;
            _updatableSdCardRepo.UpdatableSdCardDisconnected += OnUpdatableSdCardDisconnected;
            _deviceRepo.DevicesChanged += DevicesChanged;

            // LoadAsync runs synchronously up to its first await inside the constructor, so the
            // fields above must already be assigned.
            LoadingTask = new TaskAdapter(LoadAsync());
        }

        public IClientDevice Device
        {
            get { return _device; }
            set { _device = value; } //So we can replace the device when the unit id matches.
        }

        /// <summary>
        /// A new list is built on every read, so the device filter uses the UnitId of the current
        /// _device even after DevicesChanged has replaced it.
        /// </summary>
        public override IEnumerable<NotificationFilter> NotificationFilters => new List<NotificationFilter>
        {
            NotificationFilter.CreateDeviceFilter(_device.UnitId),
            NotificationFilter.CreateFilter("Dorleren.Omt.Express.UI.Notification.NotificationBanner.SyncTag")
        };

        public override TaskAdapter LoadingTask { get; }

        /// <summary>
        /// Removes exactly the five subscriptions added in the constructor before the base class
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            _subService.Unsubscribe<PurchaseAssociatedToUnitMessage>(OnPurchaseAssociatedToUnit);
            _subService.UnsubscribeAsync<ConsentsRequiredMessage>(OnConsentsRequiredMessageAsync);
            _updatableSdCardRepo.UpdatableSdCardConnected -= OnUpdatableSdCardConnected;
            _updatableSdCardRepo.UpdatableSdCardDisconnected -= OnUpdatableSdCardDisconnected;
            _deviceRepo.DevicesChanged -= DevicesChanged;

            base.Dispose();
        }

        public void NavigateToManageDevice(ManageDeviceConfig config)
        {
            _navigationService.Navigate(_manageDeviceViewFactory(config));
        }

        public void NavigateToManageAppsView()
        {
            _navigationService.Navigate(_manageAppsFactory());
        }

        /// <summary>
        /// Also re-run from DevicesChanged after both pod lists are cleared, so each reconnect asks
        /// for consent again and rebuilds the pods. Consent comes first: if it is declined, no pods
        /// are created at all.
        /// </summary>
        private async Task LoadAsync()
        {
            var consentsChecked = await _consentManager.CheckConsentsAsync( //Check our consents and wait until the user has responded.
                _device.Capabilities,
                ConsentType.ConnectUpload,
                ConsentType.AccountDeviceUpload);
            if (!consentsChecked)
            {
                _navigationService.GoBackToRoot();      //Consent declined. Back to MyDevices.
                return;
            }
            
            InitializePrimaryPods();
            InitializeSecondaryPods();

            // Only primary pods get OnAppear here.
            foreach (var pod in PrimaryPods)
            {
                pod.OnAppear();
            }

            // Must follow InitializePrimaryPods, because a granted consent triggers a manual sync
            // on the queue pod looked up in PrimaryPods.
            await CheckConnectConsentStatus();

            // Credential checks start last, once both pod lists are populated.
            SendCredentialsToDeviceAsync(_device);
        }

        /// <summary>
        /// The IsGemini checks make the two update branches exclusive, so
        /// PurchasableUpdatePodViewModel comes from one branch only. A non-Gemini device that
        /// supports updates gets Queue and Purchasable pods. A Gemini device gets GeminiUpdates and
        /// Purchasable pods even when SupportsUpdates is false.
        /// </summary>
        private void InitializePrimaryPods() 
        {

            if (_device.Capabilities.SupportsUpdates &&
                !_device.Device.Capabilities.IsGemini) 
            {
                AddPod(typeof(QueuePodViewModel));
                AddPod(typeof(PurchasableUpdatePodViewModel));
            }

            if (_device.Capabilities.SupportsAviationDatabaseUpdates)
            {
                // Aviation databases go in a primary pod only for devices with garage or Connect
                // support. The remaining aviation devices get FlyPodViewModel in
                // InitializeSecondaryPods.
                if (_device.Device.SupportsGarage() || _device.Device.Capabilities.SupportsConnect)
                {
                    AddPod(typeof(AviationPodViewModel));
                }
            }

            if (_device.Device.Capabilities.IsGemini)
            {
                AddPod(typeof(GeminiUpdatesPodViewModel));      // Gemini updates (AOPA & WAAS Loads)
                AddPod(typeof(PurchasableUpdatePodViewModel));  // Gemini Purchases
            }

            // When the interop has no device for this unit id, ddDevice is null and no SD card pod
            // is created.
            var ddDevice = DeviceManagementInterop.GetDevice(_device.UnitId);

            if (ddDevice != null)
            {
                UpdatableSdCard updatableSdCard = _updatableSdCardRepo.GetUpdatableSdCard(ddDevice);
                if (updatableSdCard != null)
                {
                    // The SD card pod is built by its factory from a card instance rather than by
                    // type, so it is added directly. The lock is shared with the SD card event
                    // handlers.
                    lock (_primaryPodsLock)
                    {
                        PrimaryPods.Add(_sdCardPodFactory(updatableSdCard));
                    }
                }
            }

        }

        /// <summary>
        /// ConnectIqPodViewModel is placed right after the Music pod on music devices and after the
        /// Options pod otherwise. The two conditions exclude each other, so it is added at most
        /// once.
        /// </summary>
        private void InitializeSecondaryPods()
        {
            if (_device.XmlDevice.SupportsMusic())
            {
                AddPod(typeof(MusicPodViewModel));
                if (_device.Capabilities.SupportsConnectIqApps)
                {
                    AddPod(typeof(ConnectIqPodViewModel));
                }
            }
            
            AddPod(typeof(OptionsPodViewModel));

            if (_device.Capabilities.SupportsConnectIqApps && !_device.XmlDevice.SupportsMusic())
            {
                AddPod(typeof(ConnectIqPodViewModel));
            }

			// The Sound pod needs both the OutdoorRec segment and a "HuntingAudio" entry in the
			// device's data types.
			if (_device.Capabilities.MarketSegment == MarketSegment.OutdoorRec && _device.Device.DataTypes.Contains("HuntingAudio"))
            {
                AddPod(typeof(SoundPodViewModel));
            }

            if (_device.Capabilities.SupportsCanineConnect)
            {
                AddPod(typeof(CaninePodViewModel));
            }

            if (_connectAccount != null)
            {
                AddPod(typeof(ConnectPodViewModel));
            }
            if (_device.SupportsShopPod)
            {
                AddPod(typeof(ShopPodViewModel));
            }

            // The exact complement of the AviationPodViewModel condition in InitializePrimaryPods:
            // aviation-database devices with neither garage nor Connect support.
            if (_device.Capabilities.SupportsAviationDatabaseUpdates &&
                !_device.Device.SupportsGarage() &&
                !_device.Device.Capabilities.SupportsConnect)
            {
                AddPod(typeof(FlyPodViewModel));
            }

            if (_device.Capabilities.SupportsVirbEdit)
            {
                AddPod(typeof(VirbEditPodViewModel));
            }
        }

        /// <summary>
        /// Makes two separate checks, one for LTE OAuth credentials and one for Wi-Fi. The LTE
        /// branch never returns early, so a device that needs both still reaches the Wi-Fi check. A
        /// device that is not connected is skipped entirely.
        /// </summary>
        private async Task SendCredentialsToDeviceAsync(IClientDevice device)
        {
            if (!device.IsConnected())
            {
                return;
            }

            if (device.Capabilities.NeedsOAuthCredentials)
            {
                // Per-unit settings record whether the user dismissed the LTE prompt. If so,
                // neither file is read.
                var deviceSettings = await SettingsManager.GetAsync<DeviceSettings>(device.UnitId);

                if (!deviceSettings.HasIgnoredLteNoConnectAccountPrompt)
                {

                    var setupDeviceRequest = new ReadDataTypeFileRequest()
                    {
                        DataType = "ConnectConfig",
                        Device = device.Device
                    };
                    // The ConnectConfig data type is first read as SetupDevice, only to learn
                    // whether credentials are needed.
                    var setupDeviceDataTypeOp = _readSetupDeviceDataTypeOpFunc(setupDeviceRequest);
                    var setupDevice = await _operationService.RunOperationAsync(device.UnitId, setupDeviceDataTypeOp);
                    if (setupDevice.NeedsCredentials)
                    {
                        // Reuses the same request, now set to the file written to the unit, to
                        // fetch the ConnectConfig credentials; a null result means the device holds
                        // no OAuth credentials, so the LTE prompt is shown.
                        setupDeviceRequest.TransferDirection = TransferDirectionType.InputToUnit;
                        var oauthCredentialsDataTypeOp = _readDataDataTypeOpFunc(setupDeviceRequest);
                        var oauthCredentials = await _operationService.RunOperationAsync(device.UnitId, oauthCredentialsDataTypeOp);
                        if (oauthCredentials == null)
                        {
                            _navigationService.ShowModal(_lteNoConnectAccountVmFunc(device),
                                modalType: ModalType.Generic);
                        }
                    }

                }
            }

            // The dismissal flag for the Wi-Fi prompt comes from device.Settings, not from
            // SettingsManager. Any exception from the Wi-Fi read or the prompts is logged as a
            // warning and swallowed.
            if (device.IsWifiDevice() && !device.Settings.HasIgnoredWifiNoConnectAccountPrompt)
            {
                try
                {
                    var token = TEA.StartReadWifi(device, _operationService);
                    var result = await TEA.GetReadWifiResultAsync(device, token, _operationService);

                    // The OAuth prompt appears only when the device has neither credentials nor
                    // any stored access point. The return keeps the WifiNoConnectAccount modal
                    // from also appearing.
                    if (result.NeedsCredentials 
                        && _errorDialogHelper != null
                        && result.WifiSetupAgent.credentials == null
                        && result.StoredAccessPoints.Count == 0)
                    {
                        await _errorDialogHelper.RequestOAuthCredentialsForWifiAsync();
                        return;
                    }
                    
                    // For example, a device without Connect support whose setup agent lists 0
                    // stored access points gets the modal; one with 1 or more does not.
                    if (!device.Capabilities.SupportsConnect && result.WifiSetupAgent.stored_aps.Count < 1)
                    {
                        var hasConfigPermission = _navigationService.ShowModal<WifiNoConnectAccountViewModel>(true, ModalType.Generic);
                        // must not navigate when hasConfigPermission is false or the navigator will present an add wifi device window
                        if (hasConfigPermission)
                        {
                            // A granted modal opens the manage-device view on the Utilities tab.
                            var manageDeviceConfig = new ManageDeviceConfig { TabToShow = ManageTabs.Utilities };
                            _navigationService.Navigate(_manageDeviceViewFactory.Invoke(manageDeviceConfig));
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.Warn(e, "Failed to determine if wifi needs credentials.");
                }
            }
        }

        /// <summary>
        /// The consent rules are evaluated first, and the user is prompted only for a
        /// ConsentRequired result. SingleOrDefault expects at most one queue pod, and
        /// InitializePrimaryPods adds at most one after the lists are cleared.
        /// </summary>
        private async Task CheckConnectConsentStatus()
        {
            var capabilities = _device.Capabilities;
            var requiredConsents = RequiredConsents.SyncUpload;

            var consentRuleResult = await _consentRuleManager.RunConsentRulesAsync(capabilities, requiredConsents);
            if (consentRuleResult == ConsentRule.Result.ConsentRequired)
            {
                var consentsChecked = await _consentManager.CheckConsentsAsync(capabilities, requiredConsents);
                if (consentsChecked)
                {
                    //Init a manual sync because that won't happen automatically if the consent was needed.
                    PrimaryPods.OfType<QueuePodViewModel>().SingleOrDefault()?.ManualSyncCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Purchases for other units are ignored. A match opens the manage-device view with the
        /// config carried by the message.
        /// </summary>
        private void OnPurchaseAssociatedToUnit(PurchaseAssociatedToUnitMessage msg)
        {
            if (_device.UnitId == msg.UnitId)
            {
                _navigationService.Navigate(_manageDeviceViewFactory(msg.ManageDeviceConfig));
            }
        }

        /// <summary>
        /// Same unit filter as the purchase handler. The needed consents are passed as an array to
        /// the params overload.
        /// </summary>
        private async Task OnConsentsRequiredMessageAsync(ConsentsRequiredMessage message)
        {
            if (_device.UnitId != message.UnitId)
            {
                return;
            }

            await _consentManager.CheckConsentsAsync(_device.Capabilities, message.NeededConsents.ToArray());
        }
        
        /// <summary>
        /// Fires for any change to the device list. Only an entry with our unit id matters: if it
        /// is absent, the current device and its pods stay as they are.
        /// </summary>
        private void DevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            //Attempt to replace our device with one that has the same unit id.  If we don't find one just return.
            var foundDevice = e.NewDevices.FirstOrDefault(x => x.UnitId == _device.UnitId);
            if (foundDevice == null)
            {
                return;
            }
            
            _device = foundDevice;   //Replace our device with the new one.
            
            //Check to see if our device is connected still,  If so re-init the pods.  If not,  disable the update button on Gemini Updates so the user can't do anything.
            if (_device.Device.MountPoint.IsConnected)
            {
                lock (_primaryPodsLock)
                {
                    PrimaryPods.Clear();
                }
                lock (_secondaryPodsLock)
                {
                    SecondaryPods.Clear();
                }
                LoadAsync();
            }
            else
            {
                // Disconnected devices keep their pods. Only the install button of a pod whose
                // exact type is GeminiUpdatesPodViewModel is disabled, so subclasses are not
                // matched.
                foreach (var pod in PrimaryPods)
                {
                    if (pod.GetType() == typeof(GeminiUpdatesPodViewModel))
                    {
                        var updatePod = (GeminiUpdatesPodViewModel)pod;
                        updatePod.IsInstallButtonEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// The card belongs to this dashboard when its parent device is the interop device for our
        /// unit id. Any existing link pod is removed before the new one is added, which keeps the
        /// count at one or none and keeps SingleOrDefault from throwing.
        /// </summary>
        private void OnUpdatableSdCardConnected(UpdatableSdCard updatableSdCard)
        {
            if (DeviceManagementInterop.GetDevice(_device.UnitId) == _updatableSdCardRepo.GetParentDevice(updatableSdCard))
            {
                // Remove the pod if it is already there
                lock (_primaryPodsLock)
                {
                    var pod = PrimaryPods.SingleOrDefault(i => i is UpdatableSdCardLinkPodViewModel);
                    if (pod != null)
                    {
                        PrimaryPods.Remove(pod);
                    }
                    PrimaryPods.Add(_sdCardPodFactory(updatableSdCard));
                }

            }
        }

        /// <summary>
        /// Removes the SD card link pod for this unit's card, or does nothing if no such pod
        /// exists.
        /// </summary>
        private void OnUpdatableSdCardDisconnected(UpdatableSdCard updatableSdCard)
        {
            if (DeviceManagementInterop.GetDevice(_device.UnitId) == _updatableSdCardRepo.GetParentDevice(updatableSdCard))
            {
                lock (_primaryPodsLock)
                {
                    var pod = PrimaryPods.SingleOrDefault(i => i is UpdatableSdCardLinkPodViewModel);
                    if (pod != null)
                    {
                        PrimaryPods.Remove(pod);
                    }
                }
            }
        }
        
    }
}
