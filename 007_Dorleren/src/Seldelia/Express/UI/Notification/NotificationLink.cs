/*
 * Pairs optional display text with the action that runs when the link is followed; the action is
 * required when the link is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Dorleren.Omt.Express.UI.Notification
{
    public class NotificationLink
    {
        private readonly Action m_navigationDelegate;
        public string? DisplayText { get; private set; }

        public NotificationLink(string? displayText, Action navigationDelegate)
        {
            if (navigationDelegate == null)
            {
                throw new ArgumentNullException(nameof(navigationDelegate));
            }

            DisplayText = displayText;
            m_navigationDelegate = navigationDelegate;
        }

        public NotificationLink(Action navigationDelegate)
            : this(null, navigationDelegate)
        {
        }

        /// <summary>
        /// Runs the stored action synchronously on the caller's thread, and any exception it throws
        /// reaches the caller.
        /// </summary>
        public void NavigateToLink()
        {
            m_navigationDelegate.Invoke();
        }
    }
}
