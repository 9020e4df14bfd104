using System;
using System.Windows.Input;
using Dorleren.Omt.Express.UI.AddDevice.DeviceDetection;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    /// <summary>
    /// Add a vector pedal device
    /// </summary>
    public class AddVectorViewModel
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
        /// Initializes a new instance of the <see cref="AddVectorViewModel" /> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="session">The session.</param>
        /// <exception cref="System.ArgumentException">navigationService</exception>
        /// <exception cref="System.ArgumentNullException">session</exception>
        public AddVectorViewModel(INavigationService navigationService, AddDeviceSession session)
        {
            // A null navigation service raises ArgumentException, as the documented exceptions
            // list says, while a null session raises ArgumentNullException.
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
            // The session is reset first, so that when the help list is shown again it starts with
            // no device state left over from this page.
            m_addDeviceSession.ResetSession();
            // This returns to a named page type rather than just the previous page, so it reaches
            // the help list however many pages were pushed after it.
            m_navigationService.GoBackToType(typeof(AddDeviceHelpViewModel));
        }
    }
}
