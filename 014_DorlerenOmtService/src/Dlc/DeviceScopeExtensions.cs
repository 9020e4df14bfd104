using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Networking;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// The child scope in which the services and operations of one device resolve: the device and its UnitId (the
    /// networking clients that act for a unit take it) are registered in it.
    /// </summary>
    public static class DeviceScopeExtensions
    {
        public static ILifetimeScope BeginDeviceScope(this ILifetimeScope scope, IDevice device)
        {
            return scope.BeginLifetimeScope(builder =>
            {
                builder.RegisterInstance(device).As<IDevice>();
                builder.RegisterInstance(new UnitId(device.UnitID));
            });
        }
    }
}
