/*
 * Autofac module that registers DlcOperationInfo together with a per-device lookup for it. A
 * single dictionary keyed by unit id is shared by the singleton registration and by the factory
 * delegate, so each unit id keeps the same DlcOperationInfo for as long as the container lives.
 */
using System.Collections.Generic;
using Autofac;
using Dorleren.Omt.Express.Models;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class DlcInstallModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<DlcOperationInfo>();

            var dlcOperations = new Dictionary<uint, DlcOperationInfo>();

            builder.Register(x =>
                dlcOperations)
                .SingleInstance();

            // The injected context is only valid during this call, so a resolved IComponentContext
            // is captured for later use inside the delegate.
            builder.Register<System.Func<IClientDevice, DlcOperationInfo>>(c =>
            {
                var cc = c.Resolve<IComponentContext>();
                return delegate(IClientDevice device)
                {
                    return this.GetInfo(device.UnitId, dlcOperations, cc);
                };

            });
        }

        /// <summary>
        /// Creates an info on first request for a unit id and returns the stored one afterwards;
        /// for example, two calls with unit 5 return the same instance.
        /// </summary>
        private DlcOperationInfo GetInfo(uint unitId, Dictionary<uint, DlcOperationInfo> dlcOperations, IComponentContext cc)
        {
            DlcOperationInfo info;
            if (!dlcOperations.TryGetValue(unitId, out info))
            {
                info = cc.Resolve<DlcOperationInfo>();
                dlcOperations[unitId] = info;
            }

            return info;
        }
    }
}
