using System;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Wizard;
using Networking.Connect.Dto.UserProfileService;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// The wellness profile page (add-device step, or a dialog from the Connect tabs): it shows the
    /// account's user settings and completes with true when submitted.
    /// </summary>
    public class ConnectProfileViewModel : Completable<bool>, ICloseableView
    {
        public const string NotificationTag = "Dorleren.Omt.Express.UI.AddDevice.ConnectProfileViewModel";

        private string m_submitText = Properties.Resources.Next;
        private double? m_height;

        public event EventHandler<RequestCloseEventArgs> RequestClose;

        public IClientDevice Device { get; }

        public string SubmitText
        {
            get { return m_submitText; }
            set { Set(() => SubmitText, ref m_submitText, value); }
        }

        /// <summary>
        /// The height the account holds, null when it has none yet.
        /// </summary>
        public double? Height
        {
            get { return m_height; }
            set { Set(() => Height, ref m_height, value); }
        }

        public ICommand SubmitCommand { get; }

        /// <summary>
        /// Cancels the step; a dialog caller replaces it to close the dialog instead.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        public bool CanClose => true;

        /// <param name="device">The device being set up.</param>
        /// <param name="userData">The account's user data, null when it was not read.</param>
        public ConnectProfileViewModel(IClientDevice device, ConnectUserData userData)
        {
            Device = device ?? throw new ArgumentNullException(nameof(device));
            m_height = userData?.UserSettings?.Height;
            SubmitCommand = new RelayCommand(() => OnCompleted(true));
            CancelCommand = new RelayCommand(OnCanceled);
        }

        /// <summary>
        /// Asks the dialog that shows this page to close.
        /// </summary>
        public void Close()
        {
            RequestClose?.Invoke(this, new RequestCloseEventArgs(true));
        }

        public void OnClose()
        {
        }
    }
}
