using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.Wizard;
using NLog;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// Add-device step that registers the new device to an email address; it completes once the
    /// address is valid and stored in the device settings.
    /// </summary>
    public class AddRegistrationViewModel : Completable<bool>
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public RegistrationViewModel RegistrationSection { get; }

        public IAsyncCommand NextCommand { get; }

        /// <param name="device">The pending device (the section is made for it, not for the active one).</param>
        public AddRegistrationViewModel(IClientDevice device)
        {
            RegistrationSection = new RegistrationViewModel(device, false);
            NextCommand = new AsyncCommand(RegisterAsync);
        }

        private async Task RegisterAsync(CancellationToken token)
        {
            RegistrationSection.OnForwardValidation();

            if (RegistrationSection.HasErrors)
            {
                return;
            }

            try
            {
                await RegistrationSection.RegisterDeviceAsync();
                OnCompleted(true);
            }
            catch (Exception e)
            {
                Logger.Warn(e, "Could not register the new device");
                OnFailed(e);
            }
        }
    }
}
