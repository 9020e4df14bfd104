/*
 * Holds the user's pending choice, which is one of a client device, a display device, a GMA chart
 * or an account, plus Wi-Fi, OAuth and profile data that only Reset clears. Each selection setter
 * returns early on an unchanged value and raises its event. Given a non-null value, it also clears
 * the other selections, SimilarDevices and DeviceForReplacement; the early returns stop these
 * chained setters from calling each other forever. A DeviceChangedMessage subscription refreshes
 * the selected device when a matching unit appears. A cancellation source lets any later device
 * change discard an in-flight details lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Shared.Locale;
using Dorleren.Omt.Service.Subscription;
using Networking.Connect.Dto.UserProfileService;
using Networking.Omt.Dto.MarineChartService;
using NLog;

namespace Dorleren.Omt.Express.Models
{
    /// <summary>
    /// This class specifies the pending options chosen by the user.
    /// </summary>
    public class PendingItem : IDisposable
    {
        public event EventHandler<IClientDevice> PendingDeviceUpdated;
        public event EventHandler<DisplayDevice> PendingDisplayDeviceUpdated;
        public event EventHandler<GmaContent> GmaUpdated;
        public event EventHandler<IAccount> PendingAccountUpdated;
        public event EventHandler<bool> IsAddingAccountUpdated;

        /// <summary>
        /// This is not passed to the service call. It only flags that Device changed while a
        /// details lookup was awaited, so the stale result is dropped, and it holds only the most
        /// recent lookup's source.
        /// </summary>
        private CancellationTokenSource m_deviceDetailsTaskCancellationToken;
        private IClientDevice m_device;
        private DisplayDevice m_displayDevice;
        private GmaContent m_gma;
        private IAccount m_account;
        private bool m_isAddingAccount;
        private readonly IDeviceService m_deviceService;
        private readonly ISubService m_subService;

        public IClientDevice Device
        {
            get => m_device;
            set
            {
                if (m_device == value)
                {
                    return;
                }

                // Any change of device, including to null, flags the current details lookup so its
                // result cannot overwrite this assignment.
                if (m_deviceDetailsTaskCancellationToken != null)
                {
                    m_deviceDetailsTaskCancellationToken.Cancel();
                }

                if (m_device != null)
                {
                    m_device.PropertyChanged -= DeviceOnPropertyChanged;
                }

                m_device = value;

                if (m_device != null)
                {
                    m_device.PropertyChanged += DeviceOnPropertyChanged;
                }

                OnDeviceUpdated(m_device);

                // Account is cleared before IsAddingAccount is set false, and the flag is reset
                // explicitly because the Account setter never clears it on null. A device refresh
                // therefore also wipes SimilarDevices and DeviceForReplacement.
                if (value != null)
                {
                    DisplayDevice = null;
                    GmaChart = null;
                    Account = null;
                    IsAddingAccount = false;
                    SimilarDevices = null;
                    DeviceForReplacement = null;
                }
            }
        }

        public DisplayDevice DisplayDevice
        {
            get => m_displayDevice;
            set
            {
                if (m_displayDevice == value)
                {
                    return;
                }

                m_displayDevice = value;
                OnDisplayDeviceUpdated(m_displayDevice);

                if (value != null)
                {
                    Device = null;
                    GmaChart = null;
                    Account = null;
                    IsAddingAccount = false;
                    SimilarDevices = null;
                    DeviceForReplacement = null;
                }
            }
        }

        public GmaContent GmaChart
        {
            get => m_gma;
            set
            {
                if (m_gma == value)
                {
                    return;
                }

                m_gma = value;
                OnGmaUpdated(m_gma);

                if (value != null)
                {
                    Device = null;
                    DisplayDevice = null;
                    Account = null;
                    IsAddingAccount = false;
                    SimilarDevices = null;
                    DeviceForReplacement = null;
                }
            }
        }

        public IAccount Account
        {
            get => m_account;
            set
            {
                if (m_account == value)
                {
                    return;
                }

                m_account = value;
                OnAccountUpdated(m_account);

                // Unlike the other selections, a non-null account sets IsAddingAccount to true,
                // and that setter's clearing then finds everything already null. Example: with
                // Device D selected, assigning account A raises PendingAccountUpdated(A). Device =
                // null then cancels any lookup, detaches D and raises PendingDeviceUpdated(null),
                // and finally IsAddingAccount becomes true and raises its event.
                if (value != null)
                {
                    Device = null;
                    DisplayDevice = null;
                    GmaChart = null;
                    IsAddingAccount = true;
                    SimilarDevices = null;
                    DeviceForReplacement = null;
                }
            }
        }

        /// <summary>
        /// This property is only needed during the add account process. It indicates whether the PendingItem is currently
        /// in the process of adding an account, and therefore should anchor its WifiData to the Account.CustomerGuid
        /// value instead of the Device.UnitId value.
        /// </summary>
        public bool IsAddingAccount
        {
            get => m_isAddingAccount;
            set
            {
                if (m_isAddingAccount == value)
                {
                    return;
                }

                m_isAddingAccount = value;
                OnIsAddingAccountUpdated(m_isAddingAccount);

                // Turning the flag on clears the device-type selections but keeps Account, so it
                // coexists with the account being added. Turning it off clears nothing.
                if (value)
                {
                    Device = null;
                    DisplayDevice = null;
                    GmaChart = null;
                    SimilarDevices = null;
                    DeviceForReplacement = null;
                }
            }
        }

        /// <summary>
        /// These four properties sit outside the exclusion logic: selecting a device or account
        /// leaves them as they are, and only Reset clears them.
        /// </summary>
        public WifiOAuth WifiOAuth { get; set; }
        public string ShortName { get; set; }
        public ConnectUserData ConnectUserData { get; set; }
        public WifiData WifiData { get; set; }

        /// <summary>
        /// If device is protected, list of similar devices to show.
        /// </summary>
        public List<IClientDevice> SimilarDevices { get; set; }

        /// <summary>
        /// If device is selected for replacement, store device here for error processing.
        /// </summary>
        public IClientDevice DeviceForReplacement { get; set; }

        public PendingItem(IDeviceService deviceService, ISubService subService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            m_deviceService = deviceService;
            m_subService = subService;
            // The handler stays registered for the object's lifetime; Dispose removes it and
            // detaches the device's PropertyChanged handler.
            m_subService.SubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
        }

        public void Dispose()
        {
            m_subService.UnsubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessageAsync);
            if (m_device != null)
            {
                m_device.PropertyChanged -= DeviceOnPropertyChanged;
            }
        }

        /// <summary>
        /// Account = null does not clear IsAddingAccount, so the flag is set false explicitly. Each
        /// selection setter raises its event only if its value actually changes.
        /// </summary>
        public void Reset()
        {
            Device = null;
            DisplayDevice = null;
            GmaChart = null;
            Account = null;
            WifiOAuth = null;
            ShortName = null;
            ConnectUserData = null;
            WifiData = null;
            IsAddingAccount = false;
            SimilarDevices = null;
            DeviceForReplacement = null;
        }

        private void OnDeviceUpdated(IClientDevice device)
        {
            PendingDeviceUpdated?.Invoke(this, device);
        }

        private void OnDisplayDeviceUpdated(DisplayDevice displayDevice)
        {
            PendingDisplayDeviceUpdated?.Invoke(this, displayDevice);
        }

        private void OnGmaUpdated(GmaContent gma)
        {
            GmaUpdated?.Invoke(this, gma);
        }

        private void OnAccountUpdated(IAccount account)
        {
            PendingAccountUpdated?.Invoke(this, account);
        }

        private void OnIsAddingAccountUpdated(bool isAddingAccount)
        {
            IsAddingAccountUpdated?.Invoke(this, isAddingAccount);
        }

        private async Task OnDeviceChangedMessageAsync(DeviceChangedMessage message)
        {
            // A quick check to see if we are selected, exit early if not
            if (Device == null)
            {
                return;
            }

            // Check if any inserted devices match our selected device
            var device = message.Inserted.FirstOrDefault(x => x.UnitID == Device.UnitId);
            // With no matching inserted device, the selected unit is looked for among the removed
            // entries. If it is found, full details are fetched for it at that entry's mount
            // point.
            if (device == null)
            {
                // Check if any removed devices match our selected device
                var mountable = message.Removed.FirstOrDefault(x => x.UnitID == Device.UnitId);
                if (mountable != null)
                {
                    var request = new GetDetailedDeviceRequest();
                    request.Device = Omt.Device.DataTypes.DorlerenDevice.ChangeMountPoint(Device.Device, mountable.MountPoint);
                    request.Locale = LocaleHelper.GetDorlerenLocale();

                    var getDetailsCancellationToken = new CancellationTokenSource();

                    // The source is stored before the await so that a Device assignment during the
                    // lookup can cancel it.
                    m_deviceDetailsTaskCancellationToken = getDetailsCancellationToken;

                    try
                    {
                        device = (await m_deviceService.GetDeviceDetailsAsync(request)).Device;
                    }
                    catch (Exception e)
                    {
                        // A failed lookup is logged and leaves device null, so the selection stays
                        // unchanged.
                        Logger.Warn(e, "Unable to get device details.");
                    }

                    // If Device was reassigned while awaiting, the setter cancelled this source,
                    // so the result is discarded. This also keeps Device.Settings below from being
                    // read on a null or different device.
                    if (getDetailsCancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }

            // A device was found matching a device with the same unit id
            if (device != null)
            {
                // A new ClientDevice always differs by reference, so the setter re-wires
                // PropertyChanged, raises PendingDeviceUpdated and clears the other selections.
                // Settings carry over from the previous wrapper.
                Device = new ClientDevice(device, Device.Settings);
            }
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDeviceUpdated(m_device);
        }

        /// <summary>
        /// Used only to log failed device-detail lookups.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
