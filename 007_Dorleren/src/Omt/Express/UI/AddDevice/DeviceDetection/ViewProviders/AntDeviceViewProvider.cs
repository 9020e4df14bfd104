/*
 * Looks for one ANT device and turns it into a view model for the detection screen, whether the
 * device is supported or not. FindAntDeviceAsync asks the device service for a device, passing
 * along the ids added through BlacklistDevice. It then queries a per-unit service for display info
 * to decide which factory to use. The blacklist is kept in a concurrent bag, so ids can be added
 * from another thread while a search is running.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceManagement;
using DeviceManagement.Ant;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Subscription;
using GalaSoft.MvvmLight.Messaging;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.UnitService;
using NLog;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders
{
    public class AntDeviceViewProvider
    {
        private readonly IAntDeviceService _antDeviceService;
        private readonly Func<UnitId, IUnitService> _unitServiceFactory;
        private readonly AntDeviceViewModel.Factory _antDeviceVmFactory;
        private readonly Func<IAntDevice, UnsupportedDeviceViewModel> _unsupportedDeviceVmFactory;

        /// <summary>
        /// Duplicates are allowed. Each search sends a snapshot array, so ids added during a search
        /// only take effect on the next call.
        /// </summary>
        private readonly ConcurrentBag<AntDeviceId> _blacklist = new ConcurrentBag<AntDeviceId>();
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public AntDeviceViewProvider(IAntDeviceService antDeviceService,
            Func<UnitId, IUnitService> unitServiceFactory,
            AntDeviceViewModel.Factory antDeviceVmFactory,
            Func<IAntDevice, UnsupportedDeviceViewModel> unsupportedDeviceVmFactory)
        {
            _antDeviceService = antDeviceService;
            _unitServiceFactory = unitServiceFactory;
            _unsupportedDeviceVmFactory = unsupportedDeviceVmFactory;
            _antDeviceVmFactory = antDeviceVmFactory;
        }

        public async Task<IDetectedItemModel> FindAntDeviceAsync(CancellationToken token)
        {
            var antDevice = await _antDeviceService.FindAntDeviceAsync(null, _blacklist.ToArray(), token);

            // A null result from the service is passed on as null, with no model built.
            if (antDevice == null) 
            {
                return null;
            }

            try
            {
                var unitService = _unitServiceFactory(new UnitId(antDevice.UnitId));
                var unitDisplayInfo = await unitService.GetUnitDisplayInfoAsync();

                // Only a concrete market segment makes the device supported. None or Unknown falls
                // through to the unsupported model, and so does any exception from creating the
                // service or fetching the info, which is only logged.
                if (unitDisplayInfo.SegmentType != MarketSegment.None &&
                    unitDisplayInfo.SegmentType != MarketSegment.Unknown)
                {
                    return _antDeviceVmFactory(antDevice, unitDisplayInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to get ANT device UnitDisplayInfo");
            }

            return _unsupportedDeviceVmFactory(antDevice);
        }

        public void BlacklistDevice(AntDeviceId id)
        {
            _blacklist.Add(id);
        }
    }
}
