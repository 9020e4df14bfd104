using System.Runtime.InteropServices;

namespace DeviceManagement.LibUsb.Native;

/// <summary>
/// libusb_device_descriptor.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DeviceDescriptor
{
    public byte Length;
    public byte DescriptorType;
    public ushort BcdUsb;
    public byte DeviceClass;
    public byte DeviceSubClass;
    public byte DeviceProtocol;
    public byte MaxPacketSize0;
    public ushort IdVendor;
    public ushort IdProduct;
    public ushort BcdDevice;
    public byte Manufacturer;
    public byte Product;
    public byte SerialNumber;
    public byte NumConfigurations;
}

/// <summary>
/// libusb_config_descriptor.
/// </summary>
internal struct ConfigDescriptor
{
    public byte Length;
    public byte DescriptorType;
    public ushort TotalLength;
    public byte NumInterfaces;
    public byte ConfigurationValue;
    public byte Configuration;
    public byte Attributes;
    public byte MaxPower;
    public IntPtr Interface;
    public IntPtr Extra;
    public int ExtraLength;
}
