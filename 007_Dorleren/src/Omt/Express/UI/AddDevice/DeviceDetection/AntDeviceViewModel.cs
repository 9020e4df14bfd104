/*
 * Wraps one detected ANT device for the device-detection list, showing display details taken from
 * the supplied unit display info. Its add command asks the ANT device service to keep the
 * connection alive. It then navigates to the pairing screen, passing the same device and display
 * info through the pairing view model's factory.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement.Ant;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public class AntDeviceViewModel : ViewModelBase, IDetectedItemModel
    {
        /// <summary>
        /// Takes only the per-device arguments; the two service parameters of the constructor are
        /// not part of this signature.
        /// </summary>
        public delegate AntDeviceViewModel Factory(IAntDevice device, UnitDisplayInfo unitDisplayInfo);

        private readonly IAntDevice _device;
        private readonly IAntDeviceService _antDeviceService;
        private readonly UnitDisplayInfo _unitDisplayInfo;
        private readonly INavigationService _navigationService;
        private bool _isEnabled = true;

        public AntDeviceViewModel(
            IAntDevice device,
            UnitDisplayInfo unitDisplayInfo,
            IAntDeviceService antDeviceService,
            INavigationService navigationService)
        {
            _device = device;
            _unitDisplayInfo = unitDisplayInfo;
            _antDeviceService = antDeviceService;
            _navigationService = navigationService;
            AddCommand = new AsyncCommand(AddDeviceAsync);
            // The identity combines unit ID, model, ANT device type and manufacturer ID, read once
            // from the device at construction.
            Id = new AntDeviceId(_device.UnitId, _device.Model, _device.AntDeviceType, _device.MfgId);
        }

        /// <summary>
        /// Uses only the unit ID, while Id also carries model, type and manufacturer.
        /// </summary>
        public string Identifier => _device.UnitId.ToString();

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value);
        }

        /// <summary>
        /// Always false, even while the add command is running.
        /// </summary>
        public bool IsProcessing => false;

        public IAsyncCommand AddCommand { get; }
        public Uri GraphicPath => _unitDisplayInfo.GraphicUrl;
        public MarketSegment MarketSegment => _unitDisplayInfo.SegmentType;
        public string Model => _unitDisplayInfo.DeviceModel;
        public string SerialNumber => _unitDisplayInfo.SerialNumber;
        public AntDeviceId Id { get; }

        private async Task AddDeviceAsync(CancellationToken cancellationToken)
        {
            // Marine units get a 30-minute keep-alive timeout; every other segment passes
            // TimeSpan.Zero.
            var keepAliveTimeout = MarketSegment == MarketSegment.Marine ? TimeSpan.FromMinutes(30) : TimeSpan.Zero;
            // Keep-alive is requested before navigating, so the request is already made when
            // pairing starts.
            _antDeviceService.KeepAlive(true, keepAliveTimeout);
            await _navigationService.NavigateAsync<PairingViewModel.Factory, PairingViewModel>(f => f(_device, _unitDisplayInfo));
        }
    }
}
