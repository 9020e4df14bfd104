/*
 * Tracks one client device and raises ActiveDeviceSwitched whenever that device is replaced,
 * reports a property change, or is superseded by a repository change carrying the same unit id.
 * Repository notifications go through Find by UnitId into the Device setter. The setter moves the
 * PropertyChanged subscription to the new instance before raising the event.
 */
using System;
using System.ComponentModel;
using Dorleren.Omt.Express.Repositories;

namespace Dorleren.Omt.Express.Models
{
    public class ActiveDevice : IDisposable
    {
        public event EventHandler<IClientDevice> ActiveDeviceSwitched;

        private IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepo;

        public IClientDevice Device
        {
            get { return m_device; }
            set
            {
                // Detach from the outgoing device first so that its later property changes no
                // longer raise the event.
                if (m_device != null)
                {
                    m_device.PropertyChanged -= DeviceOnPropertyChanged;
                }

                m_device = value;
                if (m_device != null)
                {
                    // The device or it's unique settings have changed. Subscribe to any changes.
                    m_device.PropertyChanged += DeviceOnPropertyChanged;
                }
                // Raised on every assignment, including null and reassigning the same instance.
                OnDeviceUpdated(m_device);
            }
        }

        public ActiveDevice(IDeviceRepository deviceRepo)
        {
            if (deviceRepo == null)
            {
                throw new ArgumentNullException("deviceRepo");
            }
            m_deviceRepo = deviceRepo;
            m_deviceRepo.DevicesChanged += DeviceRepoOnDevicesChanged;
        }

        public void Dispose()
        {
            m_deviceRepo.DevicesChanged -= DeviceRepoOnDevicesChanged;
        }

        private void OnDeviceUpdated(IClientDevice device)
        {
            var handler = ActiveDeviceSwitched;
            if (handler != null) handler(this, device);
        }

        private void DeviceRepoOnDevicesChanged(object sender, DevicesChangedEventArgs e)
        {
            if (m_device != null)
            {
                // A null result means the change did not include this unit, so the current device
                // is kept.
                var updatedDevice = e.Find(m_device.UnitId);

                if (updatedDevice != null)
                {
                    Device = updatedDevice;
                }
            }
        }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDeviceUpdated(m_device);
        }
    }
}
