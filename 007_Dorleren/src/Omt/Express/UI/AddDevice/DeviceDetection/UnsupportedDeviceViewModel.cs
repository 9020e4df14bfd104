/*
 * Builds the display model for a detected device that cannot be added, and picks its message,
 * button caption and link target from what is known about the device. Each of the three
 * constructors fills the read-only properties from a different source: a bare ANT device, a
 * detailed device record, or a device the server refused with an error type. Only the detailed
 * paths store capabilities. GoToExternalLink reads them later, so the same flags decide both the
 * text shown now and the page opened when the action button is pressed. Without capabilities,
 * every lookup falls back to its default.
 */
using System.Windows;
using Autofac;
using Dorleren.Omt.Device.DataTypes;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DeviceManagement.Ant;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using Networking.Omt.Dto.UnitService;
using Networking.Omt;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class UnsupportedDeviceViewModel : ViewModelBase, IDetectedItemModel
    {
        #region Fields

        /// <summary>
        /// Download target that GoToExternalLink uses for devices whose capabilities mark them as
        /// legacy.
        /// </summary>
        private const string DorlerenMapUpdaterLink = "http://download.vendor.example/lmu/MapUpdater.exe";
        /// <summary>
        /// Target for web-updater devices; it is checked before the legacy case.
        /// </summary>
        private const string WebUpdaterLink = "http://www8.vendor.example/support/collection.jsp?product=999-99999-27";

        private readonly ILinkProcess m_linkProcess;
        /// <summary>
        /// Null when the model is built from an IAntDevice, or from an IDeviceInfo that is not
        /// detailed; MarketSegment then falls back to None, and GoToExternalLink falls back to the
        /// general support page.
        /// </summary>
        private readonly IBasicCapabilities m_deviceCapabilities;

        #endregion

        public string Identifier { get; }
        public bool IsEnabled
        {
            get => m_isEnabled; set
            {
                Set(ref m_isEnabled, value);
            }
        }
        /// <summary>
        /// Unsupported devices have no background work, so this never reports progress.
        /// </summary>
        public bool IsProcessing { get { return false; } }
        public string Model { get; }
        public string ContactText { get; }
        public string SerialNumber { get; }
        public string Message { get; }
        public string ActionText { get; }
        public MarketSegment MarketSegment => m_deviceCapabilities?.MarketSegment ?? MarketSegment.None;
        public string ImagePath { get; }
        public RelayCommand ExternalLinkCommand { get; }

        private bool m_isEnabled = true;

        /// <summary>
        /// ANT path: no capabilities, image or contact text are known, so the message is the
        /// generic incompatibility text, and the unit id serves as both identifier and serial
        /// number.
        /// </summary>
        public UnsupportedDeviceViewModel(IAntDevice device, ILinkProcess linkProcess)
        {
            Identifier = device.UnitId.ToString();
            m_linkProcess = linkProcess;
            Model = device.Model;
            SerialNumber = device.UnitId.ToString();
            Message = Resources.DeviceNotCompatible;
            ActionText = Resources.ContactCustomerCareButton;

            ExternalLinkCommand = new RelayCommand(GoToExternalLink);
        }

        public UnsupportedDeviceViewModel(IDetailedDeviceInfo device, ILinkProcess linkProcess)
        {
            Identifier = device.UnitID.ToString();
            m_linkProcess = linkProcess;
            m_deviceCapabilities = device.Capabilities;
            Model = device.Model;
            SerialNumber = device.SerialNumber;
            // Contact text only appears when the capabilities say the device is unsupported; a
            // supported device gets null.
            ContactText = device.Capabilities.IsSupported ? null : Resources.ContactCustomerCare;

            // Web updater takes precedence: a device flagged as both web-updater and legacy gets
            // the web-updater message, which matches the order of checks in GoToExternalLink.
            if (device.Capabilities.UsesWebUpdater)
            {
                Message = Resources.DeviceNotSupportedWebUpdater;
                ActionText = Resources.DownloadNow;
            }
            else if (device.Capabilities.IsLegacyDevice)
            {
                Message = Resources.DeviceNotSupported;
                ActionText = Resources.DownloadNow;
            }
            else
            {
                Message = Resources.DeviceNotCompatible;
                ActionText = Resources.ContactCustomerCareButton;
            }

            ImagePath = device.GraphicPath;
            ExternalLinkCommand = new RelayCommand(GoToExternalLink);
        }

        /// <summary>
        /// Server-refusal path: the caller supplies the kind of failure, and errorMessage is only
        /// read for ErrorType.CustomServer.
        /// </summary>
        public UnsupportedDeviceViewModel(ILinkProcess linkProcess, IDeviceInfo device, ErrorType errorType, string errorMessage = null)
        {
            Identifier = device.UnitID.ToString();
            m_linkProcess = linkProcess;
            Model = device.Model;
            ActionText = Resources.ContactCustomerCareButton;

            // A detailed record adds capabilities, the serial number and an image; otherwise the
            // serial line shows the unit id through a different format string.
            if (device is IDetailedDeviceInfo detailDevice)
            {
                m_deviceCapabilities = detailDevice.Capabilities;
                SerialNumber = string.Format(Resources.SerialNumberFormat, detailDevice.SerialNumber);
                ImagePath = detailDevice.GraphicPath;
            }
            else
            {
                SerialNumber = string.Format(Resources.UnitIDFormat, device.UnitID);
            }

            // A custom server error shows the server's own text, which is null if none was passed,
            // plus the contact text; any other error type gets the generic message and no contact
            // text.
            if (errorType == ErrorType.CustomServer)
            {
                Message = errorMessage;
                ContactText = Resources.ContactCustomerCare;
            }
            else
            {
                Message = Resources.ServerCantAddDevice;
            }

            ExternalLinkCommand = new RelayCommand(GoToExternalLink);
        }

        /// <summary>
        /// Starts from the general support page and swaps in a download target only when the stored
        /// capabilities set the flag to true; the comparison with true treats missing capabilities
        /// as false.
        /// </summary>
        private void GoToExternalLink()
        {
            var url = "https://www.vendor.example/support";

            if (m_deviceCapabilities?.UsesWebUpdater == true)
            {
                url = WebUpdaterLink;
            }
            else if (m_deviceCapabilities?.IsLegacyDevice == true)
            {
                url = DorlerenMapUpdaterLink;
            }

            m_linkProcess.TryStart(url);
        }
    }
}
