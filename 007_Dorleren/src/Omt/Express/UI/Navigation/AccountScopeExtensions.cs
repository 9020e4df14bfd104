using System;
using Autofac;
using Dorleren.Omt.Service.Account;
using Networking;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// The child scope in which the pages of one account resolve: the account and its CustomerGuid
    /// are registered in it, as the device scope registers a device and its UnitId.
    /// </summary>
    public static class AccountScopeExtensions
    {
        public static ILifetimeScope BeginAccountScope(this ILifetimeScope scope, IAccount account)
        {
            return scope.BeginLifetimeScope(builder =>
            {
                builder.RegisterInstance(account).As<IAccount>();
                builder.RegisterInstance(new CustomerGuid(Guid.Parse(account.CustomerGuid)));
            });
        }
    }
}
