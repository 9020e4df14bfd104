/*
 * Checks that a log report for a virtual device lists only its Dorleren files. The test writes a
 * device holding a 1234-byte activity file and a 5000000-byte song, starts the device service, and
 * runs CreateLogReportOperation. It then opens the resulting zip and reads the unit's JSON
 * snapshot. The snapshot's manifest must hold only the activity file, and the zip must hold that
 * file under a folder named after the unit id.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Operations.Diagnostics;
using Services;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Xunit;

namespace Tests.Operations
{
    /// <summary>
    /// Tests in this collection share the virtual devices folder; xUnit runs one collection's tests
    /// one after another, not in parallel.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class CreateLogReportOperationTests
    {
        [Fact]
        public async Task LogReport_OfVirtualDevice_HoldsItsSnapshotWithoutMediaFolders_AndItsDorlerenFiles()
        {
            var fitPath = Path.Combine("Dorleren", "Activity", "run.fit");
            var songPath = Path.Combine("Music", "song.mp3");
            DeviceServiceTests.WriteVirtualDevice("trail", DeviceXmlSample.Xml, 3912345678, (fitPath, 1234), (songPath, 5000000));
            using var service = DeviceServiceTests.CreateService(new SubscriptionService());
            var device = await DeviceServiceTests.StartAndFindAsync(service, 3912345678);

            var operation = new CreateLogReportOperation(service, device);
            await operation.RunAsync();

            Assert.Null(operation.Exception);
            using var zip = ZipFile.OpenRead(operation.Result);
            using var snapshotReader = new StreamReader(zip.GetEntry("3912345678.json").Open());
            var manifest = JObject.Parse(snapshotReader.ReadToEnd())["Manifest"].ToObject<Dictionary<string, long>>();
            // On Windows this is "0:\", so the expected key is "0:\Dorleren\Activity\run.fit".
            var root = $"0{Path.VolumeSeparatorChar}{Path.DirectorySeparatorChar}";
            // Dictionary equality also requires that the Music file is absent from the manifest.
            Assert.Equal(new Dictionary<string, long> { [Path.Combine(root, fitPath)] = 1234 }, manifest);
            Assert.Contains(zip.Entries, i => i.FullName == Path.Combine("3912345678", fitPath));
        }
    }
}
