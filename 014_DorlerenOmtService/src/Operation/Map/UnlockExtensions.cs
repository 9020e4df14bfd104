namespace Dorleren.Omt.Service.Operation
{
    using System.Collections.Generic;
    using System.IO;
    using Dorleren.Omt.Device.DataTypes;
    using Dorleren.Omt.Device.IO;

    public static class UnlockExtensions
    {
        /// <summary>
        /// The unlock's files beside the content it unlocks: its code as .unl and its gma as .gma.
        /// </summary>
        public static IEnumerable<TransferObject> GetUnlockTransferables(this Unlock unlock, string contentPath, StorageLocation location)
        {
            if (!string.IsNullOrWhiteSpace(unlock.UnlockCode))
                yield return TransferObject.CreateDataTransferObject(unlock.UnlockCode, Path.ChangeExtension(contentPath, "unl"), location);

            if (unlock.Gma != null)
                yield return TransferObject.CreateDataTransferObject(unlock.Gma, Path.ChangeExtension(contentPath, "gma"), location);
        }
    }
}
