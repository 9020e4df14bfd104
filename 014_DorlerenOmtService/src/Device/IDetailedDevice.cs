/*
 * Device descriptions layered by interface. IDetailedDevice combines the base device, mount
 * support, detailed info and IDeviceDetails, and adds the full capability set and the underlying
 * device. IDeviceDetails carries the serial number, graphic, expansion and map storage settings,
 * update settings, support page, manuals and basic capabilities.
 */
using System;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Service.Device
{
    public interface IDetailedDevice : IDevice, IMountable, IDetailedDeviceInfo, IDeviceDetails
    {
        ICapabilities Capabilities { get; }
        IDevice Device { get; }
    }

    public interface IDeviceDetails
    {
        string SerialNumber { get; }
        string GraphicPath { get; }
        ExpansionType ExpansionType { get; }
        MapStorageLocation MapStorageLocation { get; }
        Uri SupportPageUrl { get; }
        string RegisteredDeviceModel { get; }
        IBasicCapabilities Capabilities { get; }
        bool NeedsUpdateTxt { get; }
        MapUpdateType MapUpdateType { get; }
        XmlRepair XmlRepair { get; }
        System.Collections.Generic.IReadOnlyCollection<Dorleren.Omt.Service.Utility.IHyperlink> Manuals { get; }
    }
}
