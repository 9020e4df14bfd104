/*
 * Starts software update and backup operations for a device through an operation service and
 * returns the tokens that identify them. UpdateSoftwares either sends one combined request, for
 * one market segment when reinstalls are given, or sends the priority updates together and then
 * each remaining update in installation order. BackupDevice starts a backup into a dated subfolder
 * only when the device says it should back up. The class holds no state and has only static
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Software;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Dorleren.Omt.Util.IO;
using Networking.Omt.Dto.UnitService;
using System.Collections.ObjectModel;

namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Static utility behavior for the update wizards
    /// </summary>
    public class UpdateWizardHelpers
    {
        /// <summary>
        ///  Apply the specified software updates.
        /// </summary>
        public static IEnumerable<OperationToken> UpdateSoftwares(IClientDevice device, IOperationService opService, IEnumerable<ISoftwareUpdate> updates, IEnumerable<DetailedMapUpdate> reinstalls = null)
        {
            // NOTE: ReadOnlyCollection implements IEnumerable<OperationToken>, cannot cast
            var tokens = new List<OperationToken>();
            // An update is priority if it is primary firmware, needs a restart or is at least
            // Critical; for example A (primary firmware), B (minor) and C (critical) give priority
            // {A, C} and others {B}.
            var priority = updates.Where(x => x.IsPrimaryFirmware || x.IsRestartRequired || x.ChangeSeverity >= SoftwareChangeSeverity.Critical).ToList();
            // Except is a set operation, so duplicate updates among the others are dropped.
            var others = updates.Except(priority);

            // If the segment differs or no reinstalls are given, the reinstalls are ignored and
            // the split path below runs.
            if (device.Capabilities.MarketSegment == MarketSegment.GartavikActiveOpen && reinstalls != null && reinstalls.Any())
            {
                // Every update goes into this one request, priority ones included, so exactly one
                // token is returned.
                var gartavikUpdateSoftwareRequest = new GartavikUpdateSoftwareRequest
                {
                    Device = device.Device,
                    Updates = updates.ToList(),
                    Reinstalls = reinstalls
                };

                var token = opService.StartGartavikSoftwareUpdate(gartavikUpdateSoftwareRequest);
                tokens.Add(token.Token);

                return tokens.AsReadOnly();
            }

            // Priority updates share one request, which is started before any of the others.
            if (priority.Any())
            {
                var request = new UpdateImportantSoftwareRequest {Device = device.Device, Updates = priority};
                var token = opService.StartImportantSoftwareUpdate(request);
                tokens.Add(token.Token);
            }

            // Each remaining update gets its own request and token, in ascending
            // InstallationOrder, so the token order matches the start order.
            foreach (var all in others.OrderBy(x => x.InstallationOrder).ToList())
            {
                var request = new UpdateSoftwareRequest {Device = device.Device, Update = all };
                var token = opService.StartSoftwareUpdate(request);
                tokens.Add(token.Token);
            }

            return tokens.AsReadOnly();
        }

        /// <summary>
        /// Attempt to backup the device
        /// </summary>
        public static OperationToken BackupDevice(IClientDevice device, IOperationService opService)
        {
            // Do automatic backup if the device supports it and this specific device instance does not already have an automatic backup for today.
            if (device.ShouldAutomaticallyBackup())
            {
                var backup = new BackupRequest();

                backup.Device = device.Device;
                var parentFolder = BackupUtil.GetCurrentBackupPath(device);
                backup.BackupPath = PathUtil.SafeCombine(parentFolder, BackupUtil.GetBackupDateFolder());

                return opService.StartAutomotiveBackup(backup).Token;
            }

            // An empty token means no backup was started.
            return OperationToken.Empty;
        }

        private UpdateWizardHelpers()
        {
        }
    }
}
