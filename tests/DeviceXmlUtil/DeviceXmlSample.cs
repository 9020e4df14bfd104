/*
 * Holds one sample device description as a constant XML string that the device XML tests either
 * parse directly or write to a temporary volume first. It sets a model block, a numeric unit id,
 * three mass-storage data types with different transfer directions, one update file and a
 * storage-locations extension declared in its own namespace.
 */
namespace Tests.DeviceXmlUtil
{
    /// <summary>
    /// A device description as a device holds it in Dorleren\DorlerenDevice.xml.
    /// </summary>
    internal static class DeviceXmlSample
    {
        /// <summary>
        /// Verbatim string, so each doubled quote is one quote in the XML; the unit id 3912345678
        /// is above int's maximum but fits a uint, and only the Device entry gives a base name.
        /// </summary>
        public const string Xml = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<Device xmlns=""http://www.dorleren.com/xmlschemas/DorlerenDevice/v2"">
  <Model>
    <PartNumber>006-B1234-00</PartNumber>
    <SoftwareVersion>520</SoftwareVersion>
    <Description>Trail 500</Description>
  </Model>
  <Id>3912345678</Id>
  <MassStorageMode>
    <DataType>
      <Name>FITBinary</Name>
      <File>
        <Specification><Identifier>FIT</Identifier></Specification>
        <Location><Path>Dorleren/Activity</Path><FileExtension>FIT</FileExtension></Location>
        <TransferDirection>OutputFromUnit</TransferDirection>
      </File>
    </DataType>
    <DataType>
      <Name>Device</Name>
      <File>
        <Specification><Identifier>FIT</Identifier></Specification>
        <Location><Path>Dorleren</Path><BaseName>Device</BaseName><FileExtension>FIT</FileExtension></Location>
        <TransferDirection>InputOutput</TransferDirection>
      </File>
    </DataType>
    <DataType>
      <Name>MEDIA_TRACK</Name>
      <File>
        <Specification><Identifier>MP3</Identifier></Specification>
        <Location><Path>Music</Path><FileExtension>mp3</FileExtension></Location>
        <TransferDirection>InputOutput</TransferDirection>
      </File>
    </DataType>
    <UpdateFile>
      <PartNumber>006-B1234-00</PartNumber>
      <Version><Major>5</Major><Minor>20</Minor></Version>
    </UpdateFile>
  </MassStorageMode>
  <Extensions>
    <StorageLocationsExtension xmlns=""http://www.dorleren.com/xmlschemas/DorlerenDeviceExtensions/StorageLocations/v1"">
      <Location Name=""Map"" MTPId=""External Storage"" UMSId=""SDCARD"" />
    </StorageLocationsExtension>
  </Extensions>
</Device>";
    }
}
