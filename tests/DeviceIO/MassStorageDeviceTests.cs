/*
 * Builds folders laid out like a device's drive under a per-test temporary root, each with a
 * device XML that describes its data types. It detects them with StandardDeviceReader and reads
 * and writes files through DeviceIO and its mass storage agent. The tests cover the unit id, model
 * and data types read from the XML, and file listing and transfers in both directions. They also
 * cover a FIT device file and a protobuf installed-apps file named by the XML, and refusal of a
 * folder without a valid XML. The last two cover the same unit id at a second folder and languages
 * kept after the mount point is disconnected.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.FitSettings;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.Detection.DotNet;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.IO.DotNet;
using Dynastream.Fit;
using TELDARIO.Proto.ConnectIQInstalledApps;
using Xunit;
using FitConst = Dynastream.Fit.Fit;
using StorageLocation = Dorleren.Omt.Device.DataTypes.StorageLocation;
using File = System.IO.File;

namespace Tests.DeviceIO
{
    /// <summary>
    /// A folder laid out like a device's drive, detected by StandardDeviceReader and read through
    /// DeviceIO with the mass storage agent.
    /// </summary>
    public class MassStorageDeviceTests : IDisposable
    {
        /// <summary>
        /// xunit creates one instance per test, so each test gets its own GUID-named root, and
        /// Dispose deletes it with everything inside.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "DeviceIOTests", Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Writes Dorleren/DorlerenDevice.xml with a fixed model, the given unit id, and an
        /// outgoing FIT_TYPE_4 type at Dorleren/Activity. Any extra DataType elements are appended,
        /// with them and all their descendants renamed into the device namespace, so callers can
        /// build them without one.
        /// </summary>
        private string WriteDevice(string folder, string unitId, params XElement[] dataTypes)
        {
            string drive = Path.Combine(m_root, folder);
            // Creates the activity folder that the FIT_TYPE_4 path points at, even when a test
            // writes no file into it.
            Directory.CreateDirectory(Path.Combine(drive, "Dorleren", "Activity"));
            XNamespace ns = "http://www.dorleren.com/xmlschemas/DorlerenDevice/v2";
            new XElement(ns + "Device",
                new XElement(ns + "Model",
                    new XElement(ns + "PartNumber", "006-B1234-00"),
                    new XElement(ns + "SoftwareVersion", "340"),
                    new XElement(ns + "Description", "Edge Test")),
                new XElement(ns + "Id", unitId),
                new XElement(ns + "MassStorageMode",
                    new XElement(ns + "DataType",
                        new XElement(ns + "Name", "FIT_TYPE_4"),
                        new XElement(ns + "File",
                            new XElement(ns + "Location",
                                new XElement(ns + "Path", "Dorleren/Activity"),
                                new XElement(ns + "FileExtension", "FIT")),
                            new XElement(ns + "TransferDirection", "OutputFromUnit"))),
                    dataTypes.Select(x => { x.Name = ns + x.Name.LocalName; foreach (var e in x.Descendants()) e.Name = ns + e.Name.LocalName; return x; })))
                .Save(Path.Combine(drive, "Dorleren", "DorlerenDevice.xml"));
            return drive;
        }

        /// <summary>
        /// Asserts first that the folder is recognised, then builds the reader from its XML. The
        /// mount point's volume id is "volume-" plus the drive path's hash, so two folders get
        /// different ids.
        /// </summary>
        private static DorlerenDevice Detect(string drive)
        {
            Assert.True(StandardDeviceReader.IsDorlerenDevice(drive));
            var reader = StandardDeviceReader.CreateDevice(drive, XElement.Load(Path.Combine(drive, "Dorleren", "DorlerenDevice.xml")));
            return new DorlerenDevice(reader, new MassStorageMountPoint(reader.GetUnitID(), drive, "volume-" + drive.GetHashCode(), null));
        }

        [Fact]
        public void DetectedDeviceFolderIsReadAndWrittenThroughDeviceIO()
        {
            string drive = WriteDevice("E", "3871");
            // The content "ride" is compared again after the file is copied off the device.
            File.WriteAllText(Path.Combine(drive, "Dorleren", "Activity", "ride.fit"), "ride");
            DorlerenDevice device = Detect(drive);

            Assert.Equal(3871u, device.UnitID);
            Assert.Equal("Edge Test", device.Model);
            Assert.Equal("006-B1234-00", device.FirmwarePartNumber);
            DeviceDataType activities = device.DataTypes["FIT_TYPE_4"].Single();
            Assert.Equal(TransferDirectionType.OutputFromUnit, activities.TransferDirection);

            IDeviceIO io = new Dorleren.Omt.Device.IO.DeviceIO(new DeviceAgentFactory(), null);
            // Listing returns the path relative to the drive root, joined with the platform's
            // separator.
            string listed = io.EnumerateInternal(device.MountPoint, activities.FilePath, false).Single();
            Assert.Equal(Path.Combine("Dorleren", "Activity", "ride.fit"), listed);

            string copy = Path.Combine(m_root, "ride-copy.fit");
            // FromDevice copies the listed device file to the local path copy, and the progress
            // callback is ignored.
            io.TransferFile(device.MountPoint, TransferObject.CreateFileTransferObject(copy, listed, StorageLocation.Internal, TransferObject.TransferDirection.FromDevice), p => { });
            Assert.Equal("ride", File.ReadAllText(copy));

            // The device path uses backslashes, yet the returned path is under the drive with the
            // platform's separators, and it is then found with forward slashes. "course" is 6
            // UTF-8 bytes, which is the size checked below. The file goes to internal storage, so
            // the SD check finds nothing.
            string written = io.TransferFile(device.MountPoint, TransferObject.CreateDataTransferObject(Encoding.UTF8.GetBytes("course"), @"Dorleren\NewFiles\course.fit", StorageLocation.Internal), p => { });
            Assert.Equal(Path.Combine(drive, "Dorleren", "NewFiles", "course.fit"), written);
            Assert.True(io.FileExistsInternal(device.MountPoint, "Dorleren/NewFiles/course.fit"));
            Assert.Equal(6, io.FileSizeInternal(device.MountPoint, "Dorleren/NewFiles/course.fit"));
            Assert.False(io.FileExistsSD(device.MountPoint, "Dorleren/NewFiles/course.fit"));
        }

        [Fact]
        public void DeviceFitFileNamedByTheXmlGivesTypeCapabilitiesAndSettingsMenu()
        {
            // Adds a FITBinary type naming Dorleren/Device.FIT. Detection reads the device type,
            // manufacturer, capabilities and settings menu from that file.
            string drive = WriteDevice("J", "7", new XElement("DataType", new XElement("Name", "FITBinary"),
                new XElement("File", new XElement("Location", new XElement("Path", "Dorleren"), new XElement("BaseName", "Device"), new XElement("FileExtension", "FIT")))));
            var fileId = new FileIdMesg();
            fileId.SetManufacturer(1);
            fileId.SetProduct(2700);
            // The assertions below depend on these raw field values: the capabilities bit, the
            // group index 5 (which the menu item also carries in its field 2), and the item's
            // Config applicability.
            var capabilities = new CapabilitiesMesg { LocalNum = 1 };
            capabilities.SetFieldValue(23, 0, (uint)(1 << 25), FitConst.SubfieldIndexMainField);
            var group = new MenuGroupMesg { LocalNum = 2 };
            group.SetFieldValue(254, 0, (ushort)5, FitConst.SubfieldIndexMainField);
            var item = new MenuItemMesg { LocalNum = 3 };
            item.SetFieldValue(0, 0, (ushort)179, FitConst.SubfieldIndexMainField);
            item.SetFieldValue(1, 0, (byte)0, FitConst.SubfieldIndexMainField);
            item.SetFieldValue(2, 0, (ushort)5, FitConst.SubfieldIndexMainField);
            item.SetFieldValue(3, 0, (byte)FitSettingApplicability.Config, FitConst.SubfieldIndexMainField);
            using (var stream = File.Create(Path.Combine(drive, "Dorleren", "Device.FIT")))
            {
                // Each message is written right after its own definition, and Close finishes the
                // file before the stream is disposed.
                var encode = new Encode(stream, ProtocolVersion.V10);
                foreach (Mesg mesg in new Mesg[] { fileId, capabilities, group, item })
                {
                    encode.Write(new MesgDefinition(mesg));
                    encode.Write(mesg);
                }
                encode.Close();
            }

            DorlerenDevice device = Detect(drive);

            Assert.Equal(2700, device.DeviceType);
            Assert.Equal(1, device.ManufacturerID);
            Assert.True(device.CanVerifyWifi);
            FitMenuGroup liveTracking = device.SettingsMenu.ChildGroups.Single();
            Assert.Equal(5, liveTracking.Index);
            Assert.Equal(FitSettingType.LiveTracking, liveTracking.ChildFields.Single().Type);
        }

        [Fact]
        public void InstalledAppsFileNamedByTheXmlGivesTheAppsWithSixteenByteIds()
        {
            // Adds an IQAppsConfiguration type naming Dorleren/Apps/Installed.PRG, which is
            // written below as a protobuf Smart message holding the installed-apps response.
            string drive = WriteDevice("K", "8", new XElement("DataType", new XElement("Name", "IQAppsConfiguration"),
                new XElement("File", new XElement("Location", new XElement("Path", "Dorleren/Apps"), new XElement("BaseName", "Installed"), new XElement("FileExtension", "PRG")),
                    new XElement("TransferDirection", "OutputFromUnit"))));
            var response = new GetInstalledAppsResponse();
            response.InstalledApps.Add(new GetInstalledAppsResponse.InstalledApp { StoreAppId = Enumerable.Range(1, 16).Select(x => (byte)x).ToArray(), Name = "Weather", Version = 12 });
            // This app's id has only 15 bytes, and Single below expects it to be left out.
            response.InstalledApps.Add(new GetInstalledAppsResponse.InstalledApp { StoreAppId = new byte[15], Name = "Short id" });
            Directory.CreateDirectory(Path.Combine(drive, "Dorleren", "Apps"));
            using (var stream = File.Create(Path.Combine(drive, "Dorleren", "Apps", "Installed.PRG")))
            {
                ProtoBuf.Serializer.Serialize(stream, new TELDARIO.Proto.Smart.Smart { connect_iq_installed_apps_service = new ConnectIQInstalledAppsService { GetInstalledAppsResponse = response } });
            }

            InstalledIqApp app = Detect(drive).InstalledIqApps.Single();

            // The id bytes 1 to 16 appear in the GUID text in their stored order. With the Guid
            // byte-array constructor, the first group would instead read 04030201.
            Assert.Equal(new Guid("01020304-0506-0708-090a-0b0c0d0e0f10"), app.AppId);
            Assert.Equal(12, app.Version);
        }

        [Fact]
        public void FolderWithoutOrWithBrokenDeviceXmlIsRefused()
        {
            Directory.CreateDirectory(Path.Combine(m_root, "F"));
            // A folder with no device XML is not recognised at all.
            Assert.False(StandardDeviceReader.IsDorlerenDevice(Path.Combine(m_root, "F")));

            // A non-numeric unit id still passes recognition, since Detect asserts that first. It
            // then fails with FormatException while the device is built.
            string drive = WriteDevice("G", "not-a-unit-id");
            Assert.Throws<FormatException>(() => Detect(drive));
        }

        [Fact]
        public void ReconnectedDeviceIsReadAtItsNewMountPoint()
        {
            IDeviceIO io = new Dorleren.Omt.Device.IO.DeviceIO(new DeviceAgentFactory(), null);
            DorlerenDevice first = Detect(WriteDevice("H", "42"));
            Assert.False(io.FileExistsInternal(first.MountPoint, "Dorleren/Activity/walk.fit"));

            // The same unit id 42 is written again in another folder, and walk.fit exists only
            // there. It must be found through the second device's own mount point.
            string drive = WriteDevice("I", "42");
            File.WriteAllText(Path.Combine(drive, "Dorleren", "Activity", "walk.fit"), "walk");
            System.Threading.Thread.Sleep(20);
            DorlerenDevice again = Detect(drive);
            Assert.True(io.FileExistsInternal(again.MountPoint, "Dorleren/Activity/walk.fit"));
        }

        [Fact]
        public void UnpluggedDeviceKeepsItsSupportedLanguages()
        {
            string drive = WriteDevice("L", "9");
            string xmlPath = Path.Combine(drive, "Dorleren", "DorlerenDevice.xml");
            XElement xml = XElement.Load(xmlPath);
            XNamespace languages = "http://www.dorleren.com/xmlschemas/SupportedDeviceLanguages/v1";
            // The languages are added under Extensions in their own namespace and saved back
            // before detection reads the XML.
            xml.Add(new XElement(xml.Name.Namespace + "Extensions", new XElement(languages + "SupportedDeviceLanguages",
                new XElement(languages + "Language", "de"), new XElement(languages + "Language", "fr"))));
            xml.Save(xmlPath);
            DorlerenDevice device = Detect(drive);

            // The device service keeps an unplugged device with a disconnected mount point.
            IDevice unplugged = DorlerenDevice.ChangeMountPoint(device, device.MountPoint.AsDisconnected());

            // Both the detected device and its copy with a disconnected mount point give de and fr
            // in order.
            Assert.Equal(new[] { "de", "fr" }, device.SupportedDeviceLanguages);
            Assert.Equal(new[] { "de", "fr" }, unplugged.SupportedDeviceLanguages);
        }
    }
}
