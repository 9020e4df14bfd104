/*
 * Carrier for a fit settings write: the target device and the settings to write. KnownType names
 * DetailedDevice as the concrete type behind the IDetailedDevice property.
 */
using System.Runtime.Serialization;
using DeviceManagement.Fit;
using Dorleren.Omt.Service.Device;
using FitSetting = DeviceManagement.Fit.FitSetting;

namespace Dorleren.Omt.Service.Operation.FitSettings
{
    [KnownType(typeof(Dorleren.Omt.Service.Device.DetailedDevice))]
    public class WriteFitSettingsRequest
    {
        public IDetailedDevice Device { get; set; }
        public System.Collections.Generic.IEnumerable<FitSetting> Settings { get; set; }

        public WriteFitSettingsRequest()
        { }
    }
}
