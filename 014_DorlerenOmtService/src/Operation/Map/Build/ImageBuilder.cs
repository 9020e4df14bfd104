namespace Dorleren.Omt.Service.Operation.Map.Build
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Shared.Analytics;
    using Dorleren.Omt.Util.Progress;

    /// <summary>
    /// Stand-in for the maker's map image builder, whose image format is not rebuilt here: the image is a
    /// plain archive holding the listed files uncompressed under their names.
    /// </summary>
    public class ImageBuilder : IImageBuilder
    {
        public void CreateImageFromFileList(string imageFilePath, List<string> fileList, string volumeLabel, string partNumber,
            float versionNumber, IProgress<ITransferProgress> progress, ITelemetryClient telemetry = null)
        {
            var total = fileList.Sum(x => new FileInfo(x).Length);
            long completed = 0;
            var watch = Stopwatch.StartNew();
            using (var image = ZipFile.Open(imageFilePath, ZipArchiveMode.Create))
            {
                foreach (var file in fileList)
                {
                    image.CreateEntryFromFile(file, Path.GetFileName(file), CompressionLevel.NoCompression);
                    completed += new FileInfo(file).Length;
                    progress?.Report(new TransferProgressBytes(completed, total, completed / Math.Max(watch.Elapsed.TotalSeconds, 0.001)));
                }
            }
        }
    }
}
