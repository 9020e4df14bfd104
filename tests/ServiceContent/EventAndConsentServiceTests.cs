using System.ServiceModel;
using System.Threading.Tasks;
using Autofac;
using Dorleren.Omt.Service.Consent;
using Dorleren.Omt.Service.Event;
using Dorleren.Omt.Service.Faults;
using Networking;
using Networking.Connect;
using Networking.Omt;
using Tests.Networking;
using Xunit;

// The stand-in server fixture points the process-wide services URL setting at its server and clears it when disposed,
// so the classes that use it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.ServiceContent
{
    public class EventAndConsentServiceTests : IClassFixture<StandInServerFixture>
    {
        private readonly StandInServerFixture _fixture;

        public EventAndConsentServiceTests(StandInServerFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The two log requests differ only in their reference code, so the outcome rests on that
        /// code alone.
        /// </summary>
        private static SubmitLogsRequest Request(string code) =>
            new SubmitLogsRequest { ReferenceCode = code, ErrorEvent = new ErrorEvent { ApplicationComponent = "Express", Message = "User submited log collection" } };

        [Fact]
        public async Task LogsReachTheServiceForAGivenReferenceCodeAndAnUnknownCodeIsACustomServerFault()
        {
            var eventService = new EventService(_fixture.Container.Resolve<IApplicationService>());

            var response = await eventService.SubmitLogsAsync(Request("SUPPORT42"));
            // The awaited call must throw the typed fault, and its message must name the rejected
            // code.
            var fault = await Assert.ThrowsAsync<FaultException<CustomServerErrorFault>>(() => eventService.SubmitLogsAsync(Request("NOSUCHCODE")));

            Assert.NotNull(response);
            Assert.Contains("NOSUCHCODE", fault.Detail.CustomServerMessage);
        }

        [Fact]
        public async Task ConsentTextComesFromTheServiceAndNoStateIsKnownWithoutAConnectSignIn()
        {
            var container = _fixture.Container;
            // The client factory and auth data come from the fixture's container, and unit
            // 3987654321 is passed as the optional unit the consent is for.
            var consentService = new ConsentService(container.Resolve<System.Func<UnitId, IConsentClient>>(), container.Resolve<IAuthDataProvider>(),
                new System.Net.Http.HttpClientHandler(), new Optional<UnitId>(new UnitId(3987654321)));

            var content = await consentService.GetContentAsync(ConsentType.ConnectUpload, ConsentState.Unknown);
            var state = await consentService.GetConsentAsync(ConsentType.ConnectUpload, false);

            Assert.Equal("Upload your activities", content.Headline);
            // The opt-in and revoke dialog reads its first four parts.
            Assert.Equal(4, content.Content.Length);
            // With no sign-in the service returns null for the state rather than throwing.
            Assert.Null(state);
        }
    }
}
