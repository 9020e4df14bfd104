using System;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Carries the back and back-to-root availability that the navigation service reports after a
    /// change.
    /// </summary>
    public class NavigationConfigurationEventArgs : EventArgs
    {
        /// <summary>
        /// True if the back operation is available, False otherwise.
        /// </summary>
        public bool CanGoBack { get; }

        /// <summary>
        /// True if the back to root operation is available, False otherwise.
        /// </summary>
        public bool CanGoBackToRoot { get; }

        /// <summary>
        /// Both flags are set once and never change, so one instance may be shared by several
        /// handlers.
        /// </summary>
        public NavigationConfigurationEventArgs(bool canGoBack, bool canGoBackToRoot)
        {
            CanGoBack = canGoBack;
            CanGoBackToRoot = canGoBackToRoot;
        }
    }
}
