/*
 * Round-trips two bike light button settings through the FIT settings generator and parser. The
 * generator writes one file for the device's settings file type. Parsing that file's bytes for the
 * same type must give back the same settings with the same values.
 */
using System.IO;
using System.Linq;
using DeviceManagement.Fit;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Device.Settings;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.ServiceContent
{
    public class FitSettingsTests
    {
        [Fact]
        public void SettingsWrittenForTheDevicesSettingsFileReadBackWithTheirValues()
        {
            var device = new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(DeviceXmlSample.Xml), null, 1, 1, new MassStorageMountPoint(3912345678, "/", null, null));
            // Both settings are declared for the Device file type, so the lookup groups them into
            // one file.
            var supported = new[]
            {
                new DeviceFitSetting(FitSettingType.BikelightButtonHigh, FitSettingScope.Local, "Device"),
                new DeviceFitSetting(FitSettingType.BikelightButtonLow, FitSettingScope.Local, "Device")
            }.ToLookup(s => s.FitFileType);
            var settings = new[] { new FitSetting(FitSettingType.BikelightButtonHigh, true), new FitSetting(FitSettingType.BikelightButtonLow, false) };

            var file = Assert.Single(new FitSettingsGenerator(settings, device, supported).SettingsFiles);
            var read = new FitSettingsParser(new MemoryStream(file.Value), "Device", supported, false).Settings;

            // The file's key is its path on the device, named after the file type with a FIT
            // extension.
            Assert.Equal(Path.Combine("Dorleren", "Device.FIT"), file.Key);
            Assert.Equal(settings, read);
        }
    }
}
