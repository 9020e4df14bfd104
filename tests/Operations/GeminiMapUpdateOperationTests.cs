using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Autofac;
using DeviceManagement;
using Networking;
using Networking.Omt.Dto.Common;
using Networking.Omt.Dto.Gemini;
using Operations;
using Operations.Map.Gemini;
using Services;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Xunit;

namespace Tests.Operations
{
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class GeminiMapUpdateOperationTests : IClassFixture<StandInServerFixture>
    {
        private readonly StandInServerFixture _fixture;

        public GeminiMapUpdateOperationTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task TheReleasesSectionIsWrittenWhereItsDataTypeSays_AndTheContentItReplacesIsDeleted()
        {
            var oldMap = Path.Combine("Map", "old.img");
            // String.Replace inserts the text before every "<UpdateFile>" in the sample; the
            // inserted text ends with its own "<UpdateFile>", so the replaced tag is kept.
            var xml = DeviceXmlSample.Xml.Replace("<UpdateFile>", @"<DataType><Name>Map</Name><File>
<Specification><Identifier>IMG</Identifier></Specification><Location><Path>Map</Path><FileExtension>img</FileExtension></Location>
<TransferDirection>InputToUnit</TransferDirection></File></DataType>
<UpdateFile><PartNumber>010-OLD</PartNumber><Path>Map</Path><FileName>old.img</FileName></UpdateFile><UpdateFile>");
            DeviceServiceTests.WriteVirtualDevice("trail", xml, 3912345678, (oldMap, 100));
            using var service = DeviceServiceTests.CreateService(new SubscriptionService());
            var device = await DeviceServiceTests.StartAndFindAsync(service, 3912345678);
            // The deliverable is the server's own data file, so the size and MD5 below match the
            // bytes it serves under files/gmap3d.img.
            var file = new FileInfo(Path.Combine(_fixture.DataFolder, "files", "gmap3d.img"));
            using var md5 = MD5.Create();
            var release = new Release { ProductGroupCode = "EU", MajorVersion = 2026, MinorVersion = 10 };
            var updates = new GetUpdatesResponse
            {
                DownloadHosts = new DownloadHosts { ForegroundPrimaryHost = Environment.GetEnvironmentVariable(LegacyOverrides.ServicesBaseUrlVariable) },
                Sections = new List<GeminiMapSection>
                {
                    new GeminiMapSection
                    {
                        Release = release,
                        ContentType = "Map",
                        Identifier = new GeminiMapSectionIdentifier { MapImagePartNumber = "010-NEW", RegionPartNumber = "010-EU" },
                        Deliverables = new List<GeminiContentUrl>
                        {
                            new GeminiContentUrl { Url = "files/gmap3d.img", Type = UrlType.Primary, SizeInBytes = file.Length, Md5 = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file.FullName))).Replace("-", "") }
                        },
                        ContentsToReplace = new List<GeminiContentToReplace> { new GeminiContentToReplace { PartNumber = "010-OLD" } }
                    }
                }
            };
            // The child scope adds the device service, marked ExternallyOwned so that disposing
            // the scope leaves it alone, the device, and every OperationBase subtype from the
            // operations assembly, so the factory can be resolved.
            using var scope = _fixture.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterInstance(service).As<IDeviceService>().ExternallyOwned();
                builder.RegisterInstance(device);
                builder.RegisterAssemblyTypes(typeof(OperationBase).Assembly).AssignableTo<OperationBase>();
            });

            // The factory delegate takes the updates and the release; the release object is the
            // one set on the section.
            var operation = scope.Resolve<GeminiMapUpdateOperation.Factory>()(updates, release);
            await operation.RunAsync();

            Assert.Null(operation.Exception);
            Assert.Equal(OperationStatus.Succeeded, operation.Status);
            var manager = service.GetManager(device);
            // The new image is expected in Map, the path of the data type matching the section's
            // ContentType, under the deliverable's file name.
            Assert.Equal((ulong)file.Length, await manager.GetFileSizeAsync(Path.Combine("Map", "gmap3d.img")));
            Assert.False(await manager.FileExistsAsync(oldMap));
        }
    }
}
