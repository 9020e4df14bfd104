/*
 * Checks where first-party downloadable content is placed on a device. With data type path
 * Dorleren, external path Dorleren/External and extension gpi, part 010-12345-00 goes to
 * Dorleren/External/010-12345-00.gpi on the SD card and to Dorleren/010-12345-00.gpi in internal
 * memory. The file is named from the part number plus the data type's extension.
 */
using System;
using System.IO;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Dlc;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.ServiceContent
{
    public class DlcContentTests
    {
        [Fact]
        public void ContentGoesToTheDataTypesExternalPathOnTheSdCardAndToItsOwnPathInInternalMemoryNamedAfterThePart()
        {
            var device = new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(DeviceXmlSample.Xml), null, 1, 1, new MassStorageMountPoint(3912345678, "/", null, null));
            var dataType = new DeviceDataType("SafetyCameras", "Dorleren", null, "gpi", Path.Combine("Dorleren", "External"), TransferDirectionType.InputToUnit, null, null, false);
            var content = new FirstPartyDlcContent("010-12345-00", new Uri("http://127.0.0.1/files/cameras.gpi"), 10, null, new[] { "SafetyCameras" }, null);

            Assert.Equal(Path.Combine("Dorleren", "External", "010-12345-00.gpi"), content.GetDestinationPath(device, dataType, StorageLocation.Sd));
            Assert.Equal(Path.Combine("Dorleren", "010-12345-00.gpi"), content.GetDestinationPath(device, dataType, StorageLocation.Internal));
        }
    }
}
