using System;

using Dorleren.Omt.Express.UI.Util;

using GalaSoft.MvvmLight.Threading;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface INavigateAware
    {
        /// <summary>
        /// Gets a value indicating whether we can navigate away from this screen.
        /// </summary>
        bool CanGoBack { get; }

        /// <summary>
        /// Gets a value indicating whether we can navigate back to root from this screen.
        /// </summary>
        bool CanGoBackToRoot { get; }

        /// <summary>
        /// Called immediately after we navigate to this screen and before it attaches to a different screen.
        /// The return value indicates whether we have cleared all necessary resources on this screen before navigating away.
        /// Thus, any background tasks that are dangerous if this screen is not the current screen, etc.
        /// </summary>
        bool OnNavigateAway(NavigationDirection direction, NavigationArgs args);

        /// <summary>
        /// Raised when CanGoBack or CanGoBackToRoot may have changed, so the navigation service can
        /// refresh its own state.
        /// </summary>
        event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;
    }
}
