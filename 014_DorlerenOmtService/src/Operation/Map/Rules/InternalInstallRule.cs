/*
 * Decides whether a map update can be installed to internal storage, using a space projection. It
 * returns unapplied when the internal target is unknown or the content does not fit. When internal
 * installs are not allowed, it returns a confirmation prerequisite instead. Otherwise it returns
 * success with install instructions aimed at the internal map path.
 */
using System.IO;
using System.Threading.Tasks;

using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Shared.Analytics;

using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    public class InternalInstallRule : ICapacityRule
    {
        private readonly ITelemetryClient m_telemetry;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public InternalInstallRule(ITelemetryClient telemetry)
        {
            m_telemetry = telemetry;
        }

        public async Task<CapacityRuleEvaluation> EvaluateAsync(IUpdateMapRequest request, IProjection projection, IDeviceIO deviceIO)
        {
            if (projection.InternalMapDataType == null || string.IsNullOrWhiteSpace(projection.InternalMapFileName))
            {
                Logger.Info("Internal install rule does not apply. Cannot determine where to install internally.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            // Space that could be freed by removing files counts as available. For example, 100
            // free plus 50 removable gives 150.
            var internalSpaceAvailable = projection.InternalFree + projection.SizeOfRemovableInternalFiles;
            // The comparison needs the content to be strictly smaller, so content of exactly 150
            // against 150 available does not fit.
            if (projection.TotalSizeOfMapContent >= internalSpaceAvailable)
            {
                Logger.Info("Internal install rule does not apply. The update does not fit internally.");
                return CapacityRuleEvaluation.CreateUnapplied();
            }

            if (!request.AllowInternalInstall)
            {
                Logger.Info("Internal install rule could apply if internal installation is allowed. ");
                // The prerequisite carries the content size and part number so the caller can ask
                // for confirmation before retrying.
                return CapacityRuleEvaluation.CreateWithPrerequisite(
                    Prerequisite.CreateConfirmInternal(projection.TotalSizeOfMapContent, projection.MapContent.PartNumber), false);
            }

            Logger.Info("Internal install rule applies!");
            // The target path joins the internal data type's directory with the projected internal
            // file name.
            var fileDestination = Path.Combine(projection.InternalMapDataType.FilePath, projection.InternalMapFileName);
            return CapacityRuleEvaluation.CreateSuccess(new InstallInstructions(request?.Device.XmlDevice, fileDestination, StorageLocation.Internal, projection.MapContent?.AdditionalContent, null, projection.RemovableInternalFiles, projection.RemovableSdFiles));
        }
    }
}
