using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Express.Util
{
    public static class OperationUtilities
    {
        /// <summary>
        /// Device sync operations only.
        /// </summary>
        public static bool IsSync(this OperationType type)
        {
            switch (type)
            {
                case OperationType.Dorleren:
                case OperationType.M3:
                case OperationType.SyncSamFirmware:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Union of IsSoftware and IsSync, plus the download export; keep it in step with both when
        /// adding types.
        /// </summary>
        public static bool IsSoftwareOrSync(this OperationType type)
        {
            switch (type)
            {
                case OperationType.GPX:
                case OperationType.TCXFitnessExport:
                case OperationType.DownloadExport:
                case OperationType.Dorleren:
                case OperationType.M3:
                case OperationType.SyncSamFirmware:
                case OperationType.SyncActivityClassifierSupportingFile:
                    return true;
            }

            return false;
        }

        public static bool IsSoftware(this OperationType type)
        {
            switch (type)
            {
                case OperationType.GPX:
                case OperationType.TCXFitnessExport:
                case OperationType.SyncActivityClassifierSupportingFile:
                    return true;
            }

            return false;
        }
    }
}
