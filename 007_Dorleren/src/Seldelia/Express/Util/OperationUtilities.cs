/*
 * Sorts operation types into sync, software and their union with extension methods. Each method
 * lists its members explicitly, so every type that is not listed yields false.
 */
using Dorleren.Omt.Service.Operation;

namespace Dorleren.Omt.Express.Util
{
    public static class OperationUtilities
    {
        /// <summary>
        /// True only for the download, upload and true-up sync types.
        /// </summary>
        public static bool IsSync(this OperationType type)
        {
            switch (type)
            {
                case OperationType.SyncDownload:
                case OperationType.SyncUpload:
                case OperationType.SyncTrueUp:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Union of IsSoftware and IsSync; keep it in step with both when adding types.
        /// </summary>
        public static bool IsSoftwareOrSync(this OperationType type)
        {
            switch (type)
            {
                case OperationType.SoftwareUpdate:
                case OperationType.RequiredSoftwareUpdate:
                case OperationType.SyncDownload:
                case OperationType.SyncUpload:
                case OperationType.SyncTrueUp:
                // LanguagePack counts as software here, as it does in IsSoftware.
                case OperationType.LanguagePack:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Language packs are grouped with the two software update types.
        /// </summary>
        public static bool IsSoftware(this OperationType type)
        {
            switch (type)
            {
                case OperationType.SoftwareUpdate:
                case OperationType.RequiredSoftwareUpdate:
                case OperationType.LanguagePack:
                    return true;
            }

            return false;
        }
    }
}
