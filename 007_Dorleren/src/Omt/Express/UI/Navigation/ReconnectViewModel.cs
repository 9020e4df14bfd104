using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Reconnect view is shown when a connected device is unplugged, and the remainder of the
    /// device process cannot continue until that device is plugged back in.
    ///
    /// Using the same assets as <see cref="NotConnectedViewModel" /> for simplicity & to ensure
    /// this view continues to look similar, but the concerns are different enough that a
    /// new view & viewmodel for this process is expected for the future.
    /// </summary>
    public class ReconnectViewModel : NotConnectedViewModel, IDisposable
    {
        /// <summary>
        /// Passes true to the base constructor, which separates reconnect mode from the plain
        /// not-connected screen.
        /// </summary>
        public ReconnectViewModel(IClientDevice device,
            ISubService subService,
            global::Services.ISubscriptionService subscriptionService)
            : base(device.Device, subService, subscriptionService, true)
        { }  
        
        /// <summary>
        /// Only the texts differ from the base view.
        /// </summary>
        public override string TitleText => Resources.ReconnectDeviceHeader;

        public override string BodyText => Resources.ReconnectDeviceBody;

        public override string SearchingText => Resources.DeviceActionWaiting;
    }
}
