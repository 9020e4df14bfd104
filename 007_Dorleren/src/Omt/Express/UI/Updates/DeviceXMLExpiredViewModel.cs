/*
 * Dialog view model for the expired device-XML notice; its single OK command closes the dialog
 * through the base class's CloseDialog.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class DeviceXMLExpiredViewModel : DialogViewModelBase
    {
        public RelayCommand OkCommand { get; }

        public DeviceXMLExpiredViewModel()
        {
            OkCommand = new RelayCommand(this.CloseDialog);
        }
    }
}
