/*
 * Contract for a startable, stoppable source of device connect and disconnect events.
 */
using System;
using System.Threading.Tasks;

namespace DeviceManagement.Detection
{
    internal interface IDeviceWatcher
    {
        event Action<Device> DeviceConnected;
        event Action<Device> DeviceDisconnected;
        Task StartAsync();
        void Stop();
    }
}
