/*
 * Backs the crash-report dialog, which offers the same three outcomes as the unexpected-error
 * dialog under send-oriented command names and also holds an OptionalMessage text the view can
 * bind to.
 */
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public class CrashReportViewModel : Dorleren.Omt.Express.UI.Navigation.DialogViewModelBase<UnexpectedErrorModalResponse>
    {
        private string m_optionalMessage;

        public string OptionalMessage
        {
            get => m_optionalMessage;
            set
            {
                // MvvmLight's Set raises PropertyChanged only when the new value differs from the
                // stored one.
                Set(ref m_optionalMessage, value);
            }
        }

        public RelayCommand CloseCommand { get; }
        public RelayCommand SendAndCloseCommand { get; }
        public RelayCommand SendAndReopenCommand { get; }
        public CrashReportViewModel()
        {
            CloseCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Close));
            // Nothing is sent here: both send commands only record Report or Reopen as the Result
            // and close the dialog.
            SendAndCloseCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Report));
            SendAndReopenCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Reopen));
        }

        private void Close(UnexpectedErrorModalResponse response)
        {
            Result = response;
            CloseDialog();
        }
    }
}
