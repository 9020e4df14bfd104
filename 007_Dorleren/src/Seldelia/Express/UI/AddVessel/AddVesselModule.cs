/*
 * Registers three account view models with Autofac. Two of them get any IAccount constructor
 * parameter filled from the Account of the PendingItem the container resolves.
 */
using System.Reflection;
using Autofac;
using Autofac.Core;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Express.UI.AddVessel
{
    public class AddVesselModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            // The parameter is matched by type, and PendingItem is resolved again each time a
            // parameter is filled.
            ResolvedParameter upperAcctResolver = new ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<IAccount>(),
                (p, c) => c.Resolve<PendingItem>().Account
            );

            builder.RegisterType<MarineAccountViewModel>();
            
            builder.RegisterType<MarineAccountSignedInViewModel>()
                .WithParameter(upperAcctResolver);

            builder.RegisterType<AddVesselSettingsViewModel>()
                .WithParameter(upperAcctResolver);
            
        }
    }
}
