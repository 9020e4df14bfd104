/*
 * Registers with Autofac the view models for the add-device wizard steps and for related device
 * screens. Constructor arguments are wired from the PendingItem or ActiveItem that the container
 * holds. Each wizard step is keyed as a Completable<bool> under a step-name string, so the wizard
 * can resolve it by key. Each ResolvedParameter matches a constructor parameter by type, and its
 * value is read only when the component is built. PendingItem and ActiveItem must therefore be
 * resolvable and filled in before any of these view models is resolved.
 */
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Wifi;
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Subscription;
using Networking.Connect.Dto.UserProfileService;
using System;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    /// <summary>
    /// Autofac calls Load once with the builder when this module is registered.
    /// </summary>
    public class DetectionModule : Autofac.Module
    {
        protected override void Load(Autofac.ContainerBuilder builder)
        {

            // SingleInstance means every resolution shares one factory for the container's
            // lifetime.
            builder.RegisterType<DeviceDetectionViewModel.Factory>()
                .SingleInstance();

            // The match is on type: any parameter whose type is PendingItem or derives from it
            // receives the resolved PendingItem.
            var resolvedPendingItemParameter = new Autofac.Core.ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<PendingItem>(),
                (p, c) => c.Resolve<PendingItem>());

            // Steps get the device being added, not the active one. The value is read when each
            // step is built, so a step sees whatever device PendingItem holds at that moment.
            var resolvedPendingDeviceParameter = new Autofac.Core.ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<IClientDevice>(),
                (p, c) => c.Resolve<PendingItem>().Device);

            // Only ConnectProfileViewModel uses this parameter, taking user data from the pending
            // item alongside the pending device.
            var resolvedPendingConnectUserDataParameter = new Autofac.Core.ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<ConnectUserData>(),
                (p, c) => c.Resolve<PendingItem>().ConnectUserData);

            // Unlike the device parameters, the account always comes from ActiveItem.
            var resolvedAccountParameter = new Autofac.Core.ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<IAccount>(),
                (p, c) => c.Resolve<ActiveItem>().Account);

            // Parameters this override does not match are resolved from the container as usual.
            builder.RegisterType<MarineDeviceViewModel>()
                .WithParameter(resolvedAccountParameter);
            builder.RegisterType<MarineVesselViewModel>()
                .WithParameter(resolvedAccountParameter);

            // Keyed replaces the default service, so each step is reachable only through its key
            // string. A key changed here must match wherever that key is resolved.
            builder.RegisterType<DeviceSettingsViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepDeviceSettings")
                .WithParameter(resolvedPendingDeviceParameter);
            // Pending
            builder.RegisterType<DataCollectionViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepDataCollection")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<ConnectProfileViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepConnectProfile")
                .WithParameter(resolvedPendingDeviceParameter)
                .WithParameter(resolvedPendingConnectUserDataParameter);

            // Pending
            builder.RegisterType<WifiSetupViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepWifi")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<AddRegistrationViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepRegistration")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<NicknameViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepNickname")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<FirstSyncViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepFirstSync")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<GolfProfileViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepGolfProfile")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<CellularDataSetupViewModel>()
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepCellularData")
                .WithParameter(resolvedPendingDeviceParameter);

            // Pending
            builder.RegisterType<ReplacementBackupViewModel>()
               .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepReplacementBackup")
               .WithParameter(resolvedPendingItemParameter);

            // Pending
            builder.RegisterType<SSOSetupViewModel>()
                .WithParameter(new TypedParameter(typeof(SSOSetupViewModel.SetupType), SSOSetupViewModel.SetupType.Account))
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepSsoAccount")
                .WithParameter(resolvedPendingDeviceParameter);

            // The same type is registered twice with different keys. The TypedParameter fixes the
            // mode: resolving "AddDeviceStepSsoProfile" yields Profile mode, and resolving
            // "AddDeviceStepSsoAccount" yields Account mode.
            builder.RegisterType<SSOSetupViewModel>()
                .WithParameter(new TypedParameter(typeof(SSOSetupViewModel.SetupType), SSOSetupViewModel.SetupType.Profile))
                .Keyed<Express.Wizard.Completable<bool>>("AddDeviceStepSsoProfile")
                .WithParameter(resolvedPendingDeviceParameter);

            // Active
            var resolvedDeviceParameter = new Autofac.Core.ResolvedParameter(
                (p, c) => p.ParameterType.IsAssignableTo<IClientDevice>(),
                (p, c) => c.Resolve<ActiveItem>().Device ?? c.Resolve<PendingItem>().Device);

            // No overrides are applied here, so every constructor argument comes from the
            // container.
            builder.RegisterType<PrimaryActivityTrackerSelectionViewModel>();
            // This resolvedDeviceParameter prefers ActiveItem.Device and falls back to
            // PendingItem.Device when that is null. For example, during a first add with no active
            // device, this screen receives the pending device. If both are null, the parameter
            // receives null.
            builder.RegisterType<VivoAntSetupCompleteViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<RegistrationViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<WifiNetworksViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<WifiNetworkDetailsViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<ManageWifiViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<Express.UI.Navigation.NotConnectedViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<Express.UI.Consent.GenericConsentViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // Active
            builder.RegisterType<Express.UI.Consent.Revoke.RevokeConsentOptInOptOutViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // ReconnectViewModel uses the same active-then-pending device fallback.
            builder.RegisterType<Express.UI.Navigation.ReconnectViewModel>()
                .WithParameter(resolvedDeviceParameter);

            // This factory bypasses resolvedDeviceParameter: callers pass the IDeviceInfo
            // directly, and true is always supplied as the last constructor argument.
            builder.Register<Func<IDeviceInfo, Express.UI.Navigation.NotConnectedViewModel>>(c =>
            {
                // The c handed to a registration delegate is only valid during that resolve.
                // Resolving IComponentContext gives a context that the returned lambda can safely
                // keep.
                var cc = c.Resolve<Autofac.IComponentContext>();
                // Each call builds a new view model and resolves both subscription services at
                // call time.
                return deviceInfo =>
                new Express.UI.Navigation.NotConnectedViewModel(
                     deviceInfo,
                     cc.Resolve<ISubService>(),
                     cc.Resolve<global::Services.ISubscriptionService>(),
                     true);
            });

            //active
            builder.RegisterType<Dorleren.Omt.Express.UI.Sso.ConnectTicketExchanger>()
                .WithParameter(resolvedDeviceParameter);
        }
    }
}
