using System;
using System.Net.Http;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Media;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq.Settings;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Subscription;
using Networking.ITServices;
using Networking.OAuth;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq
{
    /// <summary>
    /// The page of all the device's Connect IQ apps (ConnectIqItems), with the same install,
    /// delete, settings and store actions as the music apps tab. The page is always the one shown,
    /// so it counts as selected from the start and load errors are handled at once.
    /// </summary>
    public class ManageAppsViewModel : MusicAppsTabViewModel
    {
        public delegate Owned<ManageAppsViewModel> Factory();

        public ManageAppsViewModel(IClientDevice device, INavigationService navService,
                                   ILinkProcess linkProcess, IqSpaceMeterViewModel spaceMeterView,
                                   IOperationService opService, HttpMessageHandler httpHandler,
                                   ISubService subService, IErrorDialogHelper errorHelper,
                                   Func<ClientIqItem, bool, ConnectIqItemViewModel> itemFact, IDeviceService deviceService,
                                   IIqInstallHelper iqInstallHelper, INotificationManager notificationManager,
                                   Func<ClientIqItem, AppSettingsViewModel> appSettingsFactory, ISsoRequests ssoRequests, IAppServices appServices)
            : base(device, navService, linkProcess, spaceMeterView, opService, httpHandler, subService, errorHelper, itemFact,
                   deviceService, iqInstallHelper, notificationManager, appSettingsFactory, ssoRequests, appServices)
        {
            IsSelected = true;
        }
    }
}
