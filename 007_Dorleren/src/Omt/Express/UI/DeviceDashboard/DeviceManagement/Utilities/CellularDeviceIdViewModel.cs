/*
 * Dialog view model that reads the device's IMEI once at construction, from the LTE extension of
 * the device's XML description. It offers a command that copies that text to the Windows clipboard
 * and a command that closes the dialog.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using System.Windows;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    public class CellularDeviceIdViewModel : DialogViewModelBase
    {
        public string IMEI { get; }

        public RelayCommand CopyCommand { get; }

        public RelayCommand CloseCommand { get; }

        public CellularDeviceIdViewModel(IClientDevice device) : base()
        {
            // Reading the value through the chain throws when any link in it is null, so the
            // dialog expects a device that has the LTE extension.
            this.IMEI = device.XmlDevice.Extensions.LTEExtension.IMEI;

            this.CopyCommand = new RelayCommand(()=> {Clipboard.SetText(this.IMEI);});
            this.CloseCommand = new RelayCommand(this.CloseDialog);
        }
    }
}
