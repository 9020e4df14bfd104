using Dorleren.Omt.Express.UI.Marine;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;
using System;
using System.Globalization;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.AddVessel
{
    /// <summary>
    /// Viewmodel used to show the page where user accepts the condition for sending usage data when signing in from a marine device
    /// </summary>
    public class AddVesselDataViewModel : Completable, INavigateAware
    {
        private readonly ILinkProcess m_linkProcess;
        /// <summary>
        /// Starts false, so both choice buttons are enabled and going back to root is allowed until
        /// a choice has been made.
        /// </summary>
        private bool m_isFinishing = false;
        private readonly MarineUtils m_marineUtils;

        /// <summary>
        /// Gets the account.
        /// </summary>
        /// <value>
        /// The account.
        /// </value>
        public IAccount Account { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the user can go back in navigation from this view.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can go back; otherwise, <c>false</c>.
        /// </value>
        public bool CanGoBack
        {
            get
            {
                // Always false: once this page is shown, the user cannot step back to the previous
                // page and can leave only by going to the root or by making a choice.
                return false;
            }
        }

        /// <summary>
        /// Gets if the user can go back all the way to the root of the navigation stack from this point.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance can go back to root; otherwise, <c>false</c>.
        /// </value>
        public bool CanGoBackToRoot
        {
            get
            {
                // Going back to root is blocked once a choice has been accepted, so completion
                // cannot race a navigation away from the page.
                return !IsFinishing;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is finishing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is finishing; otherwise, <c>false</c>.
        /// </value>
        public bool IsFinishing
        {
            get
            {
                return m_isFinishing;
            }
            private set
            {
                // The field is stored before the commands are refreshed, because their CanExecute
                // lambdas read IsFinishing and would otherwise report the old value.
                Set(() => IsFinishing, ref m_isFinishing, value);

                AcceptedCommand.RaiseCanExecuteChanged();
                RejectedCommand.RaiseCanExecuteChanged();

                // The event carries both navigation flags, so listeners learn that going back to
                // root was disabled without having to query this view model again.
                NavigationConfigurationChanged?.Invoke(this, new NavigationConfigurationEventArgs(CanGoBack, CanGoBackToRoot));
            }
        }

        /// <summary>
        /// Gets the view privacy statement command.
        /// </summary>
        /// <value>
        /// The view privacy statement command.
        /// </value>
        public ICommand ViewPrivacyStatementCommand { get; }

        /// <summary>
        /// Gets the accepted command.
        /// </summary>
        /// <value>
        /// The accepted command.
        /// </value>
        public RelayCommand AcceptedCommand { get; }

        /// <summary>
        /// Gets the rejected command.
        /// </summary>
        /// <value>
        /// The rejected command.
        /// </value>
        public RelayCommand RejectedCommand { get; }

        /// <summary>
        /// Event that's raised when a navigation option changes on this view.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        /// <summary>
        /// Creates a new instance of <see cref="AddVesselDataViewModel"/>
        /// </summary>
        /// <param name="account">The user's account.</param>
        /// <param name="process">The process utility used to open the web URL for where we need to go.</param>
        /// <param name="marineUtils">The marine utils.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="account"/>
        /// or
        /// <paramref name="process"/>
        /// </exception>
        public AddVesselDataViewModel(IAccount account, ILinkProcess process, MarineUtils marineUtils)
        {
            if (account == null)
            {
                throw new ArgumentNullException(nameof(account));
            }

            if (process == null)
            {
                throw new ArgumentNullException(nameof(process));
            }

            if (marineUtils == null)
            {
                throw new ArgumentNullException(nameof(marineUtils));
            }

            Account = account;

            m_linkProcess = process;

            m_marineUtils = marineUtils;

            ViewPrivacyStatementCommand = new RelayCommand(OnViewPrivacyStatement);

            // Both commands share the guard !IsFinishing, so a second click after a choice has
            // been accepted does nothing.
            AcceptedCommand = new RelayCommand(
                () => Finish(true),
                () => !IsFinishing);

            RejectedCommand = new RelayCommand(
                () => Finish(false),
                () => !IsFinishing);
        }

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        /// <summary>
        /// Called when the view the privacy statement command is triggered
        /// </summary>
        private void OnViewPrivacyStatement()
        {
            // The current culture name fills the path segment; for example, en-US gives
            // /en-US/legal/privacy-statement.
            string url = string.Format("https://www.vendor.example/{0}/legal/privacy-statement", CultureInfo.CurrentCulture.Name);
            m_linkProcess.TryStart(url);
        }

        /// <summary>
        /// Finishes this window and saves the result of the wizard page to the wizard.
        /// </summary>
        private void Finish(bool canSendUsageData)
        {
            // This version's account keeps neither the usage-data choice nor a login state (the
            // auth manager holds the sign-in), so the account goes on with its own fields.
            Account = new Account(
                Account.CustomerGuid,
                Account.Devices,
                Account.VesselName,
                Account.Country);

            // The flag is set before OnCompleted, so the commands are already disabled and
            // navigation is already locked when the completion handlers run.
            IsFinishing = true;
            OnCompleted();
        }
    }
}
