/*
 * Starts device notifications for a given service and stops them again.
 */
using System.ServiceProcess;

namespace Dorleren.Omt.Service.Device
{
    internal interface IDeviceNotifier
    {
        void Start(ServiceBase service);
        void Stop();
    }
}
