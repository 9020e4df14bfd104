/*
 * Get-only request bundle for a map update operation. The constructor copies every map-specific
 * setting from an UpdateMapRequest. It pairs them with the operation wiring: the task to wait on,
 * the backup operation, the preceding operation tokens and a progress sink. Only the source
 * request is checked for null. The other arguments and the copied values are stored as given, so
 * consumers must allow for null in any of them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Operation.Map
{
    public class MapOperationRequest : IUpdateMapRequest, IOperationRequest
    {
        public IDetailedDevice Device { get; }

        public IDeviceMapUpdate MapUpdate { get; }

        public string PartNumber { get; }

        public string AutomotiveBackupPath { get; }

        public bool AllowInternalInstall { get; }

        public bool AllowSdInstall { get; }

        public IReadOnlyList<string> Locales { get; }

        public bool RetainBuiltImage { get; }

        public Task RequisiteTask { get; }

        public IOperation<BackupResponse> BackupOperation { get; }

        public IEnumerable<OperationToken> PrecedingOperations { get; }

        public IProgress<IOperationStatus> Progress { get; }

        public MapOperationRequest(UpdateMapRequest request,
                                   Task requisiteTask,
                                   IOperation<BackupResponse> backupOperation,
                                   IEnumerable<OperationToken> precedingOperations,
                                   IProgress<IOperationStatus> progress)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            Device = request.Device;
            MapUpdate = request.MapUpdate;
            PartNumber = request.PartNumber;
            AutomotiveBackupPath = request.AutomotiveBackupPath;
            AllowInternalInstall = request.AllowInternalInstall;
            AllowSdInstall = request.AllowSdInstall;
            Locales = request.Locales;
            RetainBuiltImage = request.RetainBuiltImage;
            // These four come from the caller rather than from the request and are not validated.
            RequisiteTask = requisiteTask;
            BackupOperation = backupOperation;
            PrecedingOperations = precedingOperations;
            Progress = progress;
        }
    }
}
