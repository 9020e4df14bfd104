namespace DeviceManagement.RenbeDex;

/// <summary>
/// A device that speaks the binary protocol over the maker's USB driver, opened by its device path.
/// </summary>
internal class UsbRenbeDexDeviceManager : RenbeDexDeviceManagerBase
{
    private readonly WinDevice _device;

    public UsbRenbeDexDeviceManager(WinDevice device)
        : base(device)
    {
        _device = device;
    }

    protected override IoLinkHandle GetIoLinkHandle() => CreateUsbLink(_device.RawId);
}
