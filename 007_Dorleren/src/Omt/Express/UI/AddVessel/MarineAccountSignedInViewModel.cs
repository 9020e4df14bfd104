using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Account;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.AddVessel
{
    /// <summary>
    /// The add vessel wizard's step for an account that is already known: it shows the vessel the
    /// account holds and goes on with it. The wizard makes it before any account is known, when its
    /// account is null and the step is not shown.
    /// </summary>
    public class MarineAccountSignedInViewModel : Completable
    {
        public MarineAccountSignedInViewModel(IAccount account)
        {
            Account = account;
            ContinueCommand = new RelayCommand(OnCompleted);
            CancelCommand = new RelayCommand(OnAborted);
        }

        public IAccount Account { get; }

        public string VesselName => Account?.VesselName;

        public ICommand ContinueCommand { get; }

        public ICommand CancelCommand { get; }
    }
}
