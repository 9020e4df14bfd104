using System;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Dlc;
using Dorleren.Omt.Service.Update.Connect;
using Dorleren.Omt.Service.Update.ConnectIq;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Contains the result of an update check
    /// </summary>
    public class UpdateCheckResult
    {
        /// <summary>
        /// The response for the Connect Queue check
        /// </summary>
        public ConnectQueueResponse ConnectQueueResponse { get; }

        /// <summary>
        /// The device the update check was done for
        /// </summary>
        public IClientDevice Device { get; }

        /// <summary>
        /// The response for the Connect IQ check
        /// </summary>
        public IqItemsResponse IqItemsResponse { get; }
        
        /// <summary>
        /// The response for the Map update check
        /// </summary>
        public MapUpdateResponse MapUpdateResponse { get; }
        
        /// <summary>
        /// The response for the Software update check 
        /// </summary>
        public SoftwareUpdateResponse SoftwareUpdateResponse { get; }

        /// <summary>
        /// The response for the DLC update check 
        /// </summary>
        public GetDlcUpdatesResponse DlcUpdatesResponse { get; }

        /// <summary>
        /// The response for the Universal map update check
        /// </summary>
        public GetUpdatesResponse UniversalMapUpdateResponse { get; }

        /// <summary>
        /// The response for the Universal map reinstall check
        /// </summary>
        public GetUpdatesResponse UniversalMapReinstallResponse { get; }

        /// <summary>
        /// Constructs a new update check result.
        /// </summary>
        /// <param name="device">The device the update check belongs to</param>
        /// <param name="maps">The map update response</param>
        /// <param name="sw">The software update response</param>
        /// <param name="connectQueue">The connect queue response</param>
        /// <param name="iqItems">The connect iq response</param>
        /// <param name="dlcUpdates">The DLC updates response</param>
        /// <param name="universalMaps">The updates response</param>
        /// <param name="universalReinstalls">The updates response</param>
        /// <exception cref="ArgumentNullException">One of the response parameters was null</exception>
        public UpdateCheckResult(
            IClientDevice device,
            MapUpdateResponse maps, 
            SoftwareUpdateResponse sw, 
            ConnectQueueResponse connectQueue, 
            IqItemsResponse iqItems,
            GetDlcUpdatesResponse dlcUpdates,
            GetUpdatesResponse universalMaps,
            GetUpdatesResponse universalReinstalls
            )
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            // At least one of the two map responses is required. The connect queue, Connect IQ and
            // universal reinstall responses may be null.
            if (maps == null && universalMaps == null)
            {
                throw new ArgumentException($"{nameof(maps)} OR {nameof(universalMaps)} must not be null");
            }

            if (sw == null)
            {
                throw new ArgumentNullException(nameof(sw));
            }

            if (dlcUpdates == null)
            {
                throw new ArgumentNullException(nameof(dlcUpdates));
            }

            Device = device;
            MapUpdateResponse = maps;
            SoftwareUpdateResponse = sw;
            ConnectQueueResponse = connectQueue;
            IqItemsResponse = iqItems;
            DlcUpdatesResponse = dlcUpdates;
            UniversalMapUpdateResponse = universalMaps;
            UniversalMapReinstallResponse = universalReinstalls;
        }
    }
}
