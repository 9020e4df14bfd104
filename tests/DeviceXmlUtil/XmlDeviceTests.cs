/*
 * Checks that the serializer turns the sample description into a device object, both from a file
 * and from a string, and that a truncated file fails to parse. Each test instance creates its own
 * temporary folder standing in for a device volume, and xUnit's dispose deletes it with everything
 * inside.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DeviceXmlUtil;
using Xunit;

namespace Tests.DeviceXmlUtil
{
    public class XmlDeviceTests : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits without hyphens, a fresh folder name for each instance.
        /// </summary>
        private readonly string _volume = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(_volume, true);

        private XmlDevice ReadDeviceFile(string xml)
        {
            var path = Path.Combine(_volume, "Dorleren", "DorlerenDevice.xml");
            // WriteAllText creates no folders, so the parent directory must exist first.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml);
            using var stream = File.OpenRead(path);
            return Serializer.Deserialize(stream);
        }

        [Fact]
        public void Deserialize_ReadsModelUnitIdSoftwareVersionAndStorageLocations()
        {
            var device = ReadDeviceFile(DeviceXmlSample.Xml);

            Assert.Equal("Trail 500", device.Model.Description);
            Assert.Equal("006-B1234-00", device.Model.PartNumber);
            Assert.Equal(3912345678u, device.Id);
            Assert.Equal("520", device.Model.SoftwareVersion);
            // Keys are expected in document order.
            Assert.Equal(new[] { "FITBinary", "Device", "MEDIA_TRACK" }, device.MassStorageMode.DataTypes.Keys);
            Assert.Equal(new Version(5, 20), device.MassStorageMode.UpdateFiles.Single().Version);
            var location = device.Extensions.StorageLocations.Single();
            Assert.Equal(("Map", "External Storage", "SDCARD"), (location.Name, location.MTPId, location.UMSId));
        }

        [Fact]
        public void GetDataTypePath_MatchesDirectionFlagAndJoinsPathBaseNameAndExtension()
        {
            var device = Serializer.Deserialize(DeviceXmlSample.Xml);

            // Device is InputOutput, so it matches either single direction and joins folder, base
            // name and extension.
            Assert.Equal(Path.Combine("Dorleren", "Device.FIT"), device.GetDataTypePath("Device", TransferDirection.OutputFromUnit));
            Assert.Equal(Path.Combine("Dorleren", "Device.FIT"), device.GetDataTypePath("Device", TransferDirection.InputToUnit));
            // FITBinary is OutputFromUnit only, so asking for input yields null, as an unknown
            // name does.
            Assert.Null(device.GetDataTypePath("FITBinary", TransferDirection.InputToUnit));
            Assert.Null(device.GetDataTypePath("Courses", TransferDirection.OutputFromUnit));
        }

        [Fact]
        public void Deserialize_MalformedFileThrows()
        {
            // Cutting at 200 characters leaves elements unclosed, so parsing inside ReadDeviceFile
            // throws.
            Assert.Throws<XmlException>(() => ReadDeviceFile(DeviceXmlSample.Xml.Substring(0, 200)));
        }
    }
}
