/*
 * Registers a factory that builds the device dashboard view model from the active item's device
 * and account. Device capabilities and the presence of an account decide which pods appear, and
 * the primary and secondary lists are filled in a fixed order of checks. The Connect and Connect
 * IQ view models and the error helper are resolved only when a device exists. The same instances
 * are both placed in the secondary list and passed to the view model directly.
 */
using System;
using Autofac;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Consent;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.UI.WhiteLabelCheckout;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Net;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.DataTypes;
using Dorleren.Omt.Service.Settings;
using WBL.Proto.Oauth;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class DashboardPodModule : Autofac.Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c =>
            {
                var activeItem = c.Resolve<ActiveItem>();
                var device = activeItem.Device;
                var account = activeItem.Account;

                ConnectIqPodViewModel connectIqPodViewModel = null;
                ConnectPodViewModel connectPodViewModel = null;
                IErrorDialogHelper errorDialogHelper = null;

                // Without a device these three stay null and reach DashboardViewModel as null;
                // GetSecondaryPods only adds them inside its own device check.
                if (device != null)
                {
                    errorDialogHelper = c.Resolve<IErrorDialogHelper>();
                    connectIqPodViewModel = c.Resolve<ConnectIqPodViewModel>();
                    connectPodViewModel = c.Resolve<ConnectPodViewModel>();
                }

                var primaryPods = GetPrimaryPods(device, account, c);
                var secondaryPods = GetSecondaryPods(device, account, connectPodViewModel,connectIqPodViewModel, c);

                var deviceRepo = c.Resolve<Repositories.IDeviceRepository>();
                var operationService = c.Resolve<IOperationService>();
                var navigationService = c.Resolve<INavigationService>();
                var linkProcess = c.Resolve<ILinkProcess>();
                var consentService = c.Resolve<IConsentService>();
                var wlcHelper = c.Resolve<IWlcHelper>();
                var consentFactory = c.Resolve<Func<IClientDevice, ConsentType, ConsentState, GenericConsentViewModel>>();
                var readSetupDeviceFileFactory = c.Resolve<Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<SetupDevice>>>();
                var readOauthDataTypeFileFactory = c.Resolve<Func<ReadDataTypeFileRequest, ReadDataTypeFileOperation<Data>>>();
                var lteNoConnectAccountViewModelFactory = c.Resolve<Func<IClientDevice, LteNoConnectAccountViewModel>>();

                // Both pod lists are copied into read-only collections, so the view model receives
                // fixed snapshots.
                return new DashboardViewModel(primaryPods.ToList().AsReadOnly(), secondaryPods.ToList().AsReadOnly(), device, deviceRepo, account, linkProcess, connectIqPodViewModel, connectPodViewModel, errorDialogHelper, operationService, navigationService, consentService, wlcHelper, consentFactory, readSetupDeviceFileFactory, readOauthDataTypeFileFactory, lteNoConnectAccountViewModelFactory);
            });
        }

        /// <summary>
        /// The order of the checks sets the list order: marine updates when there is an account,
        /// then queue and purchasable updates, aviation, and Gemini updates.
        /// </summary>
        private static IEnumerable<IPrimaryPod> GetPrimaryPods(IClientDevice device, Service.Account.IAccount account, IComponentContext c)
        {
            var pods = new List<IPrimaryPod>();

            if (account != null)
            {
                pods.Add(c.Resolve<MarineUpdatesPodViewModel>());
            }

            if (device != null)
            {
                // Gemini devices skip the queue and purchasable pods and get the Gemini updates
                // pod further down instead.
                if (device.Capabilities.SupportsUpdates && !device.Device.Capabilities.IsGemini)
                {
                    pods.Add(c.Resolve<QueuePodViewModel>());
                    pods.Add(c.Resolve<PurchasableUpdatePodViewModel>());
                }
            }

            if (device != null)
            {
                if (device.Capabilities.SupportsAviationDatabaseUpdates)
                {
                    // Aviation goes into the primary list only with garage or Connect support.
                    // Otherwise the same capability adds the Fly pod to the secondary list, so
                    // exactly one of the two appears when aviation updates are supported.
                    if (device.Device.SupportsGarage() || device.Device.Capabilities.SupportsConnect)
                    {
                        pods.Add(c.Resolve<AviationPodViewModel>());
                    }
                }
            }

            if (device != null)
            {
                if (device.Device.Capabilities.IsGemini)
                {
                    pods.Add(c.Resolve<GeminiUpdatesPodViewModel>());
                }
            }

            return pods;
        }

        private static IEnumerable<ISecondaryPod> GetSecondaryPods(IClientDevice device, Service.Account.IAccount account, ConnectPodViewModel connectPodViewModel, ConnectIqPodViewModel connectIqPodViewModel, IComponentContext c)
        {
            var pods = new List<ISecondaryPod>();

            if (device != null)
            {
                if (device.Capabilities.SupportsMusicManagement)
                {
                    pods.Add(c.Resolve<MusicPodViewModel>());
                    if (device.Device.SupportsConnectIqApps())
                    {
                        pods.Add(connectIqPodViewModel);
                    }
                }

                pods.Add(c.Resolve<OptionsPodViewModel>());

                // Connect IQ is added before Options when music management is supported and right
                // after Options otherwise, so it is added once either way.
                if (device.Device.SupportsConnectIqApps())
                {
                    if (!device.Capabilities.SupportsMusicManagement)
                    {
                        pods.Add(connectIqPodViewModel);
                    }
                }

                // The sound pod needs both the hunting segment and a HuntingAudio data type; for
                // example, a hunting unit without that data type gets no sound pod.
                if (device.Capabilities.MarketSegment == MarketSegment.Hunting && device.Device.DataTypes.Contains("HuntingAudio"))
                {
                    pods.Add(c.Resolve<SoundPodViewModel>());
                }

                if (device.Capabilities.SupportsCanineConnect)
                {
                    pods.Add(c.Resolve<CaninePodViewModel>());
                }

                // The Connect pod depends on stored OAuth data, not on a capability flag.
                if (device.Settings.OAuthData != null)
                {
                    pods.Add(connectPodViewModel);
                }

                if (device.Capabilities.SupportsShopPod)
                {
                    pods.Add(c.Resolve<ShopPodViewModel>());
                }

                if (device.Capabilities.SupportsAviationDatabaseUpdates)
                {
                    if (!device.Device.SupportsGarage() && !device.Device.Capabilities.SupportsConnect)
                    {
                        pods.Add(c.Resolve<FlyPodViewModel>());
                    }
                }

                if (device.Capabilities.SupportsVirbEdit)
                {
                    pods.Add(c.Resolve<VirbEditPodViewModel>());
                }
            }

            // The marine tools, charts and add pods depend only on an account and are appended
            // after every device pod.
            if (account != null)
            {
                pods.Add(c.Resolve<MarineToolsPodViewModel>());
                pods.Add(c.Resolve<MarineChartsPodViewModel>());
                pods.Add(c.Resolve<MarineAddPodViewModel>());
            }

            return pods;
        }
    }
}
