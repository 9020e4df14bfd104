/*
 * Offers a wizard step with two choices: Cancel aborts through the Completable base and Continue
 * completes it.
 */
using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map;

public class ComputerOnlyViewModel : Completable<UpdateData>
{
    public ComputerOnlyViewModel()
    {
        CancelCommand = new RelayCommand(OnAborted);
        ContinueCommand = new RelayCommand(OnCompleted);
    }

    public ICommand CancelCommand { get; private set; }

    public ICommand ContinueCommand { get; private set; }
}
