using System.Linq;
using Dorleren.Omt.Device.DataTypes;
using G = Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;

namespace Dorleren.Omt.Service.Shared.Net
{
    /// <summary>
    /// Extensions for <see cref="IDevice"/> for getting unit info for synchronization.
    /// </summary>
    public static class UnitInfoExtensions
    {
        /// <summary>
        /// Returns the Full version of the unit info.
        /// </summary>
        public static G.FullUnitInfo ToFullUnitInfo(this IDevice device)
        {
            // The part numbers come from the keys of UpdateFiles and the content types from the
            // keys of DataTypes, so a device with empty maps sends empty lists rather than null.
            return new G.FullUnitInfo
            {
                CurrentPartNumbers = device.UpdateFiles.Select(x => x.Key).ToList(),
                FirstFix = device.FirstFix,
                SoftwarePartNumber = device.FirmwarePartNumber,
                SoftwareVersion = device.FirmwareVersion,
                SupportedContentTypes = device.DataTypes.Select(x => x.Key).ToList(),
                UnitId = device.UnitID
            };
        }

        /// <summary>
        /// Returns the basic version of the unit info.
        /// </summary>
        public static G.BasicUnitInfo ToBasicUnitInfo(this IDevice device)
        {
            return new G.BasicUnitInfo { FirstFix = device.FirstFix, UnitId = device.UnitID };
        }

        /// <summary>
        /// Returns the basic version of the unit info for IDeviceInfo
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static G.BasicUnitInfo ToBasicUnitInfo(this IDeviceInfo info)
        {
            // IDeviceInfo carries no first-fix value, so zero is sent in its place; only the unit
            // ID identifies the device here.
            return new G.BasicUnitInfo { FirstFix = 0, UnitId = info.UnitID };
        }
    }
}
