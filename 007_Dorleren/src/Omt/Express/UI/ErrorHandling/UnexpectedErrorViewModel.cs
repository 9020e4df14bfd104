/*
 * Backs the unexpected-error dialog: each of its three commands stores the matching
 * UnexpectedErrorModalResponse as the dialog's Result and closes it, so the code that showed the
 * dialog reads the user's choice from Result.
 */
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public class UnexpectedErrorViewModel : Dorleren.Omt.Express.UI.Navigation.DialogViewModelBase<UnexpectedErrorModalResponse>
    {
        public RelayCommand CloseCommand { get; }
        public RelayCommand ReportCommand { get; }
        public RelayCommand ReopenCommand { get; }

        public UnexpectedErrorViewModel()
        {
            CloseCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Close));
            ReportCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Report));
            ReopenCommand = new RelayCommand(() => Close(UnexpectedErrorModalResponse.Reopen));
        }

        /// <summary>
        /// Result is set before CloseDialog so the choice is already in place when the dialog ends.
        /// </summary>
        private void Close(UnexpectedErrorModalResponse response)
        {
            Result = response;
            CloseDialog();
        }
    }
}
