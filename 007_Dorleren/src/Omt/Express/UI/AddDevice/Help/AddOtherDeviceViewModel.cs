using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    /// <summary>
    /// Add other device page for when a user adds their motion tracking/Index scale/Vector devices
    /// </summary>
    public class AddOtherDeviceViewModel
    {
        private readonly INavigationService m_navigationService;
        private readonly AddDeviceSession m_addDeviceSession;
        private readonly ICommand m_goBack;
        private readonly ICommand m_searchAgain;

        /// <summary>
        /// Gets the search again command.
        /// </summary>
        /// <value>
        /// The search again command.
        /// </value>
        public ICommand SearchAgainCommand
        {
            get{return m_searchAgain;}
        }

        /// <summary>
        /// Gets the back command.
        /// </summary>
        /// <value>
        /// The back command.
        /// </value>
        public ICommand BackCommand
        {
            get{return m_goBack;}
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddOtherDeviceViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ArgumentException">navigationService</exception>
        /// <exception cref="System.ArgumentNullException">session</exception>
        public AddOtherDeviceViewModel(INavigationService navigationService, AddDeviceSession session)
        {
            // A null navigation service raises ArgumentException rather than
            // ArgumentNullException, which is what the documented exceptions list says.
            if (navigationService == null)
            {
                throw new ArgumentException("navigationService");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_navigationService = navigationService;
            m_addDeviceSession = session;

            // Both commands are fixed at construction, so the bound commands never change.
            m_searchAgain = new RelayCommand(OnSearchAgain);
            m_goBack = new RelayCommand(OnBack);
        }
        /// <summary>
        /// Called when [search again].
        /// </summary>
        private void OnSearchAgain()
        {
            m_navigationService.GoBackToType(typeof(DeviceDetectionViewModel));
        }

        /// <summary>
        /// Called when the back command is triggered.
        /// </summary>
        private void OnBack()
        {
            // The session is reset before leaving, so the previous page does not see state from
            // this attempt.
            m_addDeviceSession.ResetSession();
            // Unlike the other help pages, this goes back exactly one page and not to a named page
            // type, so where it lands depends on how the page was reached.
            m_navigationService.GoBack();
        }
    }
}
