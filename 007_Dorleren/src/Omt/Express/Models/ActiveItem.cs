/*
 * Tracks the one device or account currently active, plus an optional SD card being updated, and
 * raises an event each time any of them is assigned. Assigning a non-null Device clears Account
 * and assigning a non-null Account clears Device, so at most one of the two stays set after such
 * an assignment. The held device is kept current from two sources: the repository's change
 * notifications replace it by UnitId, and its own PropertyChanged re-raises ActiveDeviceUpdated.
 * An account-added message replaces the held account when the CustomerGuid values match.
 */
using System;
using System.ComponentModel;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.Models
{
    public class ActiveItem : IActiveItem, IDisposable
    {
        public event EventHandler<IClientDevice> ActiveDeviceUpdated;
        public event EventHandler<IAccount> ActiveAccountUpdated;
        public event Action<UpdatableSdCard> ActiveUpdatableSdCardUpdated;

        private IClientDevice m_device;
        private IAccount m_account;
        private UpdatableSdCard m_updatableSdCard;
        private readonly IDeviceRepository m_deviceRepo;
        private readonly ISubService m_subService;

        /// <summary>
        /// The old device's handler is detached before the swap, so a replaced device stops
        /// re-raising the event. The event fires even when the same device or null is assigned.
        /// </summary>
        public IClientDevice Device
        {
            get { return m_device; }
            set
            {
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

                if (value != null)
                {
                    // This calls the Account setter with null, which raises
                    // ActiveAccountUpdated(null) but does not touch Device again, so the two
                    // setters do not recurse.
                    Account = null;
                }
            }
        }

        /// <summary>
        /// There is no equality check, so every assignment raises ActiveAccountUpdated, including
        /// null over null.
        /// </summary>
        public IAccount Account
        {
            get { return m_account; }
            set
            {
                m_account = value;
                OnAccountUpdated(m_account);
                if (value != null)
                {
                    Device = null;
                }
            }
        }

        public UpdatableSdCard UpdatableSdCard
        {
            get => m_updatableSdCard;
            set
            {
                m_updatableSdCard = value;
                ActiveUpdatableSdCardUpdated?.Invoke(value);
            }
        }

        public ActiveItem(IDeviceRepository deviceRepo, ISubService subService)
        {
            if (deviceRepo == null)
            {
                throw new ArgumentNullException(nameof(deviceRepo));
            }
            if (subService == null)
            {
                throw new ArgumentNullException(nameof(subService));
            }

            m_deviceRepo = deviceRepo;
            m_deviceRepo.DevicesChanged += DeviceRepoOnDevicesChanged;

            m_subService = subService;
            m_subService.Subscribe<AccountAddedMessage>(OnAccountAddedMessage);
        }

        public void Dispose()
        {
            m_deviceRepo.DevicesChanged -= DeviceRepoOnDevicesChanged;
            m_subService.Unsubscribe<AccountAddedMessage>(OnAccountAddedMessage);
        }

        public void Reset()
        {
            Device = null;
            Account = null;
            UpdatableSdCard = null;
        }

        private void OnDeviceUpdated(IClientDevice device)
        {
            ActiveDeviceUpdated?.Invoke(this, device);
        }

        private void OnAccountUpdated(IAccount account)
        {
            ActiveAccountUpdated?.Invoke(this, account);
        }

        private void DeviceRepoOnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            if (m_device != null)
            {
                // Matching is by UnitId, so the repository's new instance replaces the held one,
                // which re-wires PropertyChanged and raises ActiveDeviceUpdated. Changes that do
                // not include the held unit are ignored.
                var device = e.Find(m_device.UnitId);
                if (device != null)
                {
                    this.Device = device;
                }
            }
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDeviceUpdated(m_device);
        }

        private void OnAccountAddedMessage(AccountAddedMessage message)
        {
            if (m_account?.CustomerGuid == message.Account.CustomerGuid)
            {
                Account = message.Account;
            }
        }
    }
}
