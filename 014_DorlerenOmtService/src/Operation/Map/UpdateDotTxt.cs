/*
 * Builds a text update script and appends it, along with a checksum file, to the transfer list the
 * caller passes in. The Gartavik builder writes delete lines for the files of every part number
 * being removed or replaced, then a copy line for each transfer already in the list. The Gemini
 * builder writes a header, delete lines for the given paths, and copy lines for every transfer
 * except .chk files. Both builders end with reboot, turn backslashes into forward slashes and pass
 * the text to CreateTransfers, so the transfers must be in the list before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Device.DataTypes;
using Networking.Omt.Dto.UnitService;
using Dorleren.Omt.Util.IO;
using System.IO;

namespace Dorleren.Omt.Service.Operation.Map
{
    public static class UpdateDotTxt
    {
        public static void BuildForGartavik(IUpdateMapRequest request, IFileUtil fileUtil, List<TransferObject> transfers)
        {
            // Nothing is added unless the device needs the script and is Gartavik with a TOYTEXT
            // data type.
            if (!request.Device.NeedsUpdateTxt)
                return;

            var updateTxt = new StringBuilder();
            DeviceDataType dataType = null;
            if (request.Device.Capabilities.MarketSegment == MarketSegment.Gartavik)
                dataType = request.Device.DataTypes["TOYTEXT"].FirstOrDefault();

            if (dataType == null)
                return;

            // The set makes a part number that is both removed and replaced emit its deletions
            // only once.
            var deletions = new HashSet<string>();

            deletions.UnionWith(request.MapUpdate.PartNumbersToRemove);

            deletions.UnionWith(request.MapUpdate.AllContent.Select(i => i.PartNumberToReplace));
            foreach (var deletion in deletions)
            {
                foreach (var updateItem in request.Device.UpdateFiles[deletion])
                {
                    // A full path is used when present, and the bare file name only when the full
                    // path is blank; a null item writes nothing.
                    var fullPath = updateItem?.BuildFullPath();
                    if (!string.IsNullOrWhiteSpace(fullPath))
                    {
                        updateTxt.Append("del,0:/" + fullPath + "\n");
                        continue;
                    }

                    if (!string.IsNullOrWhiteSpace(updateItem?.FileName))
                        updateTxt.Append("del,0:/" + updateItem.FileName + "\n");
                }
            }

            foreach (var transfer in transfers)
            {
                // The script is not in the list yet, so it gets no copy line of its own.
                updateTxt.Append("copy,1:/" + transfer.DevicePath + ",0:/" + transfer.DevicePath + "\n");
            }

            updateTxt.Append("reboot\n").Replace(@"\", @"/");
            CreateTransfers(updateTxt.ToString(), dataType, fileUtil, transfers);
        }

        public static void BuildForGemini(IFileUtil fileUtil, DeviceDataType deviceDataType, List<TransferObject> transfers,
            IEnumerable<string> deletions = null)
        {
            var updateTxt = new StringBuilder();

            updateTxt.Append("Map Update\n");
            if (deletions != null)
            {
                foreach (var deletion in deletions)
                {
                    updateTxt.Append("del," + deletion + "\n");
                }
            }
            foreach (var transfer in transfers.Where(x => Path.GetExtension(x.DevicePath) != ".chk"))
            {
                updateTxt.Append("copy," + transfer.DevicePath + "," + transfer.DevicePath + "\n");
            }
            updateTxt.Append("reboot\n").Replace(@"\", @"/");
            CreateTransfers(updateTxt.ToString(), deviceDataType, fileUtil, transfers);
        }

        private static void CreateTransfers(string updateTxt, DeviceDataType deviceDataType, IFileUtil fileUtil, List<TransferObject> transfers)
        {
            // For example, FileBase "update" with FileExtension "txt" gives update.txt, placed
            // under FilePath when one is set.
            string fileName = !string.IsNullOrWhiteSpace(deviceDataType.FileExtension)
                ? deviceDataType.FileBase + "." + deviceDataType.FileExtension
                : deviceDataType.FileBase;

            if (!string.IsNullOrWhiteSpace(deviceDataType.FilePath))
                fileName = PathUtil.SafeCombine(deviceDataType.FilePath, fileName);

            transfers.Add(TransferObject.CreateDataTransferObject(updateTxt, fileName, StorageLocation.Internal));

            // The checksum takes the script's name with the extension chk, for example update.chk,
            // and holds the bytes parsed from the MD5 hex string of the UTF-8 script text.
            string checkSumFile = Path.ChangeExtension(fileName, "chk");
            var updateChecksum = fileUtil.ComputeMd5(Encoding.UTF8.GetBytes(updateTxt));
            transfers.Add(TransferObject.CreateDataTransferObject(StringToByteArray(updateChecksum), checkSumFile, StorageLocation.Internal));
        }

        /// <summary>
        /// Reads each pair of hex digits as one byte, so "0aff" gives 0x0A, 0xFF; an odd-length
        /// string throws on its last Substring.
        /// </summary>
        static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
    }
}
