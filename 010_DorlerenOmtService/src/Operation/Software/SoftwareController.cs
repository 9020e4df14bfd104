using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Service.Operation.Software
{
    /// <summary>
    /// Represents a request to do a software update operation on the Wave.
    /// </summary>
    public class GartavikUpdateSoftwareRequest
    {
        public IDetailedDevice Device { get; set; }

        /// <summary>
        /// The software to install. This must not be null.
        /// </summary>
        public List<ISoftwareUpdate> Updates { get; set; }

        /// <summary>
        /// Whether the entire operation should fail if the device is missing
        /// an expected file.
        /// </summary>
        public bool FailOnDisconnectedDevice { get; set; }

        /// <summary>
        /// Whether the update is automatic or otherwise downloaded in the background and prepared to be installed
        /// at a later date.
        /// </summary>
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// A byte collection that details whether or not to reinstall software based on part numbers
        /// </summary>
        public IEnumerable<DetailedMapUpdate> Reinstalls { get; set; }
    }

    /// <summary>
    /// Resumes a paused important-software update; each factory sets the status the operation
    /// paused at.
    /// </summary>
    public class ContinueUpdateImportantSoftwareRequest
    {
        /// <summary>
        /// Creates a request to continue software update operation from a state where the user needs to confirm
        /// whether to delete activities.
        /// </summary>
        public static ContinueUpdateImportantSoftwareRequest CreateDeleteActivitiesRequest(OperationToken token)
        {
            // By default the original status is the confirm activity delete status.
            return new ContinueUpdateImportantSoftwareRequest {Token = token, OriginalStatus = UpdateSoftwareStatus.ConfirmActivityDelete};
        }

        /// <summary>
        /// Unlike the delete-golf-map factory, no part number check is made, so null or blank is
        /// accepted.
        /// </summary>
        public static ContinueUpdateImportantSoftwareRequest CreatePendingGolfMapRequest(OperationToken token, string mapPartNumber)
        {
            return new ContinueUpdateImportantSoftwareRequest
            {
                Token = token,
                OriginalStatus = UpdateSoftwareStatus.ConfirmGolfMapUpdate,
                GolfMapPartNumber = mapPartNumber
            };
        }

        /// <summary>
        /// Used to resume software update after a user indicates that it is ok to lose their golf map data.
        /// </summary>
        public static ContinueUpdateImportantSoftwareRequest CreateDeleteGolfMapRequest(OperationToken token, string mapPartNumber)
        {
            // Resuming after a golf region loss needs the map part number that is being given up.
            if (string.IsNullOrWhiteSpace(mapPartNumber))
            {
                throw new ArgumentException("mapPartNumber cannot be empty.");
            }

            return new ContinueUpdateImportantSoftwareRequest
            {
                Token = token,
                OriginalStatus = UpdateSoftwareStatus.ConfirmGolfLossOfRegion,
                GolfMapPartNumber = mapPartNumber,
                
            };
        }

        /// <summary>
        /// Used to retry the software update flow after the device accepted and completed its icon updates.
        /// The device will reboot after this operation succeeds.
        /// </summary>
        public static ContinueUpdateImportantSoftwareRequest CreateDeviceRestartedRequest(OperationToken token)
        {
            return new ContinueUpdateImportantSoftwareRequest
            {
                Token = token,
                OriginalStatus = UpdateSoftwareStatus.DeviceRestartRequired,
            };
        }

        /// <summary>
        /// Setters are private; values are set only inside the factory methods.
        /// </summary>
        public OperationToken Token { get; private set; }
        public UpdateSoftwareStatus OriginalStatus { get; private set; }
        public string GolfMapPartNumber { get; private set; }

        /// <summary>
        /// Private so requests can only be built through the factories, which always pair Token
        /// with OriginalStatus.
        /// </summary>
        private ContinueUpdateImportantSoftwareRequest()
        {
        }
    }
}
