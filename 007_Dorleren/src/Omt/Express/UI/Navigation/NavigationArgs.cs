/*
 * Carries options for a navigation request: whether to animate, the request type and whether the
 * user started it, or instead a device or account to navigate to.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Args used when navigating with the NavigationViewModel.
    /// </summary>
    public class NavigationArgs
    {
        public bool ShouldAnimate { get; }

        public NavigationRequestType RequestType { get; }

        public bool IsUserInitiated { get; }

        public IDevice Device { get; } = null;

        public IAccount Account { get; } = null;

        /// <summary>
        /// User-initiated is tied to animation here, so an animated request counts as
        /// user-initiated.
        /// </summary>
        public NavigationArgs(bool shouldAnimate)
        {
            ShouldAnimate = shouldAnimate;
            RequestType = NavigationRequestType.Normal;
            IsUserInitiated = shouldAnimate;
        }

        public NavigationArgs(bool shouldAnimate, NavigationRequestType requestType, bool isUserInitiated)
        {
            ShouldAnimate = shouldAnimate;
            RequestType = requestType;
            IsUserInitiated = isUserInitiated;
        }

        /// <summary>
        /// The device and account constructors set nothing else, so ShouldAnimate and
        /// IsUserInitiated stay false and RequestType takes the enum's default value.
        /// </summary>
        public NavigationArgs(IDevice device)
        {
            Device = device;
        }

        public NavigationArgs(IAccount account)
        {
            Account = account;
        }

        //Static Building Blocks
        public static readonly NavigationArgs NonUser = new(true, NavigationRequestType.Normal, false);

        public static readonly NavigationArgs NoAnimate = new(false, NavigationRequestType.Normal, true);
    }
}
