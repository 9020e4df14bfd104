/*
 * Holds the device for the dialog shown after setup and supplies a step-three instruction that
 * names the device's model. The wording is for either wellness or vivomove devices, and the accept
 * command simply closes the dialog.
 */
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using System;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Shows some sensor information that lets the user know what to do after the setup operation completes.
    /// </summary>
    public class VivoAntSetupCompleteViewModel : DialogViewModelBase
    {
        public IClientDevice Device { get; }

        public ICommand AcceptCommand { get; }

        public string SetupCompleteStep3
        {
            get
            {
                // Requires the device's capabilities to implement IBasicCapabilities. The
                // IsVivofit flag picks the wellness text, otherwise the vivomove text is used, and
                // each is formatted with Device.Model.
                if (((IBasicCapabilities)Device.Capabilities).IsVivofit)
                {
                    return string.Format(Properties.Resources.SetupCompleteWellnessStep3, Device.Model);
                }
                else
                {
                    return string.Format(Properties.Resources.SetupCompleteVivomoveStep3, Device.Model);
                }
            }
        }

        public VivoAntSetupCompleteViewModel(IClientDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            Device = device;
            AcceptCommand = new RelayCommand(CloseDialog);
        }
    }
}
