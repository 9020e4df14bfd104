using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Device;
using Networking.Omt.Dto.UnitService;
using Tests.DeviceManagement;
using Tests.DeviceXmlUtil;
using Tests.Networking;
using Tests.Service;
using Xunit;

namespace Tests.ExpressConsent
{
    /// <summary>
    /// The consent rules that the program's ConsentManager switches on (it asks the rule manager of the device's scope),
    /// run for the upload consents the dashboard asks before it shows a device. ConsentManager itself (007, with its
    /// dialogs) is not tested here: it waits in 007's left-out list.
    /// </summary>
    [Collection(nameof(DeviceServiceTests.VirtualDevicesPath))]
    public class ConsentRuleTests : IClassFixture<StandInServerFixture>
    {
        [Fact]
        public async Task UploadConsentsAskForSignInOnAConnectDeviceWithNoneAndPassWhereConnectIsOptional()
        {
            using (var container = ServiceContainerTests.BuildContainer())
            using (var scope = container.BeginDeviceScope(new DorlerenDevice(global::DeviceXmlUtil.Serializer.Deserialize(DeviceXmlSample.Xml), null, 1, 1,
                new MassStorageMountPoint(3912345678, "/", null, null))))
            {
                var rules = scope.Resolve<IConsentRuleManager>();
                var device = scope.Resolve<IDevice>();

                // No Connect sign-in is stored for the unit (the stand-in gives none).
                var connectDevice = await rules.RunConsentRulesAsync(new Capabilities(device, new BasicCapabilities(MarketSegment.Fitness, true, MountType.MassStorage)), RequiredConsents.SyncUpload);
                var optionalConnect = await rules.RunConsentRulesAsync(new Capabilities(device, new BasicCapabilities(MarketSegment.Golf, true, MountType.MassStorage)), RequiredConsents.SyncUpload);

                Assert.Equal(ConsentRule.Result.AuthenticationRequired, connectDevice);
                Assert.Equal(ConsentRule.Result.Passed, optionalConnect);
            }
        }
    }
}
