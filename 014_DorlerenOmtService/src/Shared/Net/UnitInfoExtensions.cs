/*
 * Converts device interfaces into unit-info DTOs. One form carries firmware, update files and
 * data-type locations, and the basic form carries only the unit ID and first fix.
 */
using System.Linq;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using BasicUnitInfo = Dorleren.Omt.Service.Device.BasicUnitInfo;

namespace Dorleren.Omt.Service.Shared.Net
{
    public static class UnitInfoExtensions
    {
        public static FullUnitInfo ToFullUnitInfo(this IDevice device)
        {
            return new FullUnitInfo
            {
                FirstFix = device.FirstFix,
                SoftwarePartNumber = device.FirmwarePartNumber,
                SoftwareVersion = device.FirmwareVersion,
                UnitId = device.UnitID,
                UpdateFiles = device.UpdateFiles.SelectMany(i => i)
                    .Select(i => new UpdateFile
                    {
                        FileName = i.FileName,
                        MajorVersion = i.MajorVersion,
                        MinorVersion = i.MinorVersion,
                        PartNumber = i.PartNumber,
                        Path = i.FilePath
                    })
                    .ToList(),
                DataTypes = device.DataTypes
                    .Select(i => new DataType
                    {
                        Name = i.Key,
                        Locations = i
                            .Select(o => new Location
                            {
                                BaseName = o.FileBase,
                                Extension = o.FileExtension,
                                Path = o.FilePath
                            }).ToList()
                    }).ToList()
            };
        }

        public static BasicUnitInfo ToBasicUnitInfo(this IDevice device)
        {
            return new BasicUnitInfo
            {
                FirstFix = device.FirstFix,
                UnitId = device.UnitID
            };
        }

        /// <summary>
        /// FirstFix is set to 0 here rather than taken from info.
        /// </summary>
        public static BasicUnitInfo ToBasicUnitInfo(this IDeviceInfo info)
        {
            return new BasicUnitInfo
            {
                FirstFix = 0,
                UnitId = info.UnitID
            };
        }
    }
}
