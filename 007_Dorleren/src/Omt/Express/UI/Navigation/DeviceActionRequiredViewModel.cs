/*
 * Dialog view model that waits for a specific device to come back. It subscribes to
 * DeviceChangedMessage on construction and reacts only when the device with the watched unit id is
 * inserted and its mount point is connected. At that point it asks the update service whether a
 * primary firmware update is still unapplied. The dialog closes itself with a positive result only
 * when none is pending. Otherwise it stays open until the user cancels. Dispose removes the
 * subscription.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Navigation;

public class DeviceActionRequiredViewModel : DialogViewModelBase, IDisposable
{
    private readonly IClientDevice m_device;
    private readonly ISubService m_subService;
    private readonly IUpdateService m_updateService;

    public DeviceActionRequiredViewModel(IClientDevice device, ISubService subService, IUpdateService updateService)
    {
        m_device = device ?? throw new ArgumentNullException("device");
        m_subService = subService ?? throw new ArgumentNullException("subService");
        m_updateService = updateService ?? throw new ArgumentNullException("updateService");

        CancelCommand = new RelayCommand(CancelDialog);
        m_subService.SubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessage);
    }

    public ICommand CancelCommand { get; }

    public void Dispose() => m_subService.UnsubscribeAsync<DeviceChangedMessage>(OnDeviceChangedMessage);

    private async Task OnDeviceChangedMessage(DeviceChangedMessage message)
    {
        // Messages that do not insert the watched unit are ignored.
        if (message.Inserted.FirstOrDefault(x => x.UnitID == m_device.UnitId) is not { } device)
            return;

        if (device.MountPoint.IsConnected)
        {
            bool isPrimaryFirmwareUpdateRequired = await m_updateService.HasUnappliedPrimaryFirmwareUpdateAsync(device);
            // If an update is still required, the dialog stays open and waits for a later
            // insertion message.
            if (!isPrimaryFirmwareUpdateRequired)
                CloseDialog();
        }
    }
}
