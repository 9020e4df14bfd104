using System.Windows.Input;
using Dorleren.Omt.Express.Wizard;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
    /// <summary>
    /// Map update step shown when the device can't take the update and there is nothing to choose:
    /// it only tells the user so, and closing ends the update.
    /// </summary>
    public class InterrogatorNoOptionsViewModel : Completable<UpdateData>
    {
        public InterrogatorNoOptionsViewModel(UpdateConfig config)
        {
            CloseCommand = new RelayCommand(OnAborted);
        }

        public ICommand CloseCommand { get; }
    }
}
