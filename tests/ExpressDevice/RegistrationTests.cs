/*
 * Checks that the registration view model refuses an address that is not an e-mail and stores
 * nothing, then accepts a well-formed address, trims the spaces around it and writes it to the
 * device's settings. The device is a minimal IClientDevice whose only working part is a real
 * DeviceSettings object, so the test reads back exactly what the view model stored.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Xunit;

namespace Tests.ExpressDevice
{
    /// <summary>
    /// The registration section of the add-device wizard and of the manage registration dialog.
    /// </summary>
    public class RegistrationTests
    {
        [Fact]
        public async Task AnAddressThatIsNotAnEmailIsRefusedAndAValidOneIsStored()
        {
            var device = new TestDevice();
            // The address has no @ sign, so this is the refused case.
            var registration = new RegistrationViewModel(device, false) { Email = "owner at example" };

            // Forward validation runs before any registration, so HasErrors already reflects the
            // address when it is checked.
            registration.OnForwardValidation();
            Assert.True(registration.HasErrors);
            // Registering with an invalid address throws InvalidOperationException and, as the
            // next assertion shows, writes nothing to the settings.
            await Assert.ThrowsAsync<InvalidOperationException>(() => registration.RegisterDeviceAsync());
            Assert.Null(device.Settings.RegistrationEmail);

            // The address has a space on each side; the stored value asserted below has none, so
            // the view model must trim it.
            registration.Email = " owner@example.com ";
            // No explicit validation call comes before this, so either the Email setter or the
            // registration must clear the earlier error for HasErrors to read false.
            await registration.RegisterDeviceAsync();
            Assert.False(registration.HasErrors);
            Assert.Equal("owner@example.com", device.Settings.RegistrationEmail);
        }

        /// <summary>The device being registered: only its settings are read.</summary>
        private class TestDevice : IClientDevice
        {
            /// <summary>
            /// Subscriptions are ignored because the test never watches property changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            /// <summary>
            /// A real settings object, so RegistrationEmail reads back whatever the view model
            /// stored.
            /// </summary>
            public IDeviceSettings Settings { get; } = new DeviceSettings();
            public string RegistrationEmail => Settings.RegistrationEmail;
            public uint UnitId => 1;
            public string FriendlyName { get; set; }
            /// <summary>
            /// Members that registration does not read return null, default or false.
            /// </summary>
            public string Model => null;
            public string FirmwareVersion => null;
            public string DisplayFirmwareVersion => null;
            public string SerialNumber => null;
            public string PartNumber => null;
            public global::Networking.Omt.Dto.UnitService.MarketSegment MarketSegment => default;
            public string RegistrationPhoneNumber => null;
            public string RegistrationUserName => null;
            /// <summary>
            /// Reads the same stored e-mail as RegistrationEmail.
            /// </summary>
            public string RegistrationTo => RegistrationEmail;
            public bool ShouldAlwaysBackup { get; set; }
            public string GraphicPath => null;
            public Dorleren.Omt.Service.Device.ICapabilities Capabilities => null;
            public Dorleren.Omt.Service.Device.IDetailedDevice Device => null;
            public DlcCategory SupportedDlcCategories => default;
            public string PendingWlcOrderId { get; set; }
            public Dorleren.Omt.Util.Net.OAuth.OAuthData OAuthData { get; set; }
            public global::DeviceXmlUtil.XmlDevice XmlDevice => null;
            public bool SupportsCellularData => false;
            public bool SupportsCiqGlances => false;
            public bool SupportsShopPod => false;
            public bool SupportsOptionalMaps => false;
        }
    }
}
