using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Repositories;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// Dialog for a Wi-Fi device that has no network it can upload through: accepting closes it with
    /// true, so the dashboard opens the utilities tab to add one; cancelling closes it with false
    /// and, when "do not show again" is ticked, the device's stored settings remember that.
    /// </summary>
    public class WifiNoConnectAccountViewModel : DialogViewModelBase
    {
        private readonly IClientDevice m_device;
        private readonly IDeviceRepository m_deviceRepository;

        public string TitleText => m_device.Capabilities.SupportsConnect ? Resources.WifiNoConnectTitle : Resources.WifiNoConnectSupportTitle;

        public string BodyText => m_device.Capabilities.SupportsConnect ? Resources.WifiNoConnectBody : Resources.WifiNoConnectSupportBody;

        public string DoNotShowAgainText => Resources.WifiNoConnectCheckbox;

        public bool DoNotShowAgain { get; set; }

        public ICommand AcceptCommand { get; }

        public ICommand CancelCommand { get; }

        public WifiNoConnectAccountViewModel(IClientDevice device, IDeviceRepository deviceRepository)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_deviceRepository = deviceRepository ?? throw new ArgumentNullException(nameof(deviceRepository));
            AcceptCommand = new RelayCommand(CloseDialog);
            CancelCommand = new AsyncCommand(CancelAsync);
        }

        private async Task CancelAsync(CancellationToken token)
        {
            if (DoNotShowAgain)
            {
                m_device.Settings.HasIgnoredWifiNoConnectAccountPrompt = true;
                await m_deviceRepository.UpdateDeviceAsync(m_device);
            }

            CancelDialog();
        }
    }
}
