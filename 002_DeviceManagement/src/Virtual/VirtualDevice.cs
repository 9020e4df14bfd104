/*
 * Wraps a parsed XmlDevice as a Device whose id is the record's Id, keeping the record for later
 * lookups.
 */
using System;
using DeviceXmlUtil;

namespace DeviceManagement.Virtual;

internal sealed class VirtualDevice : Device
{
    public VirtualDevice(XmlDevice xmlDevice, DeviceType deviceType, DateTime mountTime) : base(xmlDevice.Id.ToString(), deviceType, mountTime)
    {
        this.XmlDevice = xmlDevice;
    }

    public XmlDevice XmlDevice { get; }
}
