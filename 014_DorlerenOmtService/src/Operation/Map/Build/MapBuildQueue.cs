namespace Dorleren.Omt.Service.Operation.Map.Build
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Shared.Analytics;
    using Dorleren.Omt.Util.Progress;

    /// <summary>
    /// Builds map images from their manifests one at a time: a build waits for the ones queued before it.
    /// </summary>
    public class MapBuildQueue
    {
        private readonly IImageBuilder m_imageBuilder;
        private readonly SemaphoreSlim m_gate = new SemaphoreSlim(1, 1);

        public MapBuildQueue(IImageBuilder imageBuilder)
        {
            m_imageBuilder = imageBuilder ?? throw new ArgumentNullException(nameof(imageBuilder));
        }

        /// <summary>
        /// Builds the manifest's files, found under the source directory, into one image in the destination
        /// directory, named filename or else the manifest's image name, and returns the image's path.
        /// </summary>
        public async Task<string> BuildMapAsync(ImageManifest manifest, string sourceDirectory, string destinationDirectory,
            IProgress<ITransferProgress> progress, ITelemetryClient telemetry, CancellationToken cancelToken, string filename = null)
        {
            if (manifest == null) throw new ArgumentNullException(nameof(manifest));

            await m_gate.WaitAsync(cancelToken);
            try
            {
                var imagePath = Path.Combine(destinationDirectory, filename ?? manifest.ImageName);
                var files = manifest.Files
                    .Select(x => Path.Combine(sourceDirectory, x.Replace('\\', Path.DirectorySeparatorChar)))
                    .ToList();
                Directory.CreateDirectory(destinationDirectory);
                await Task.Run(() => m_imageBuilder.CreateImageFromFileList(imagePath, files, manifest.VolumeLabel,
                    manifest.PartNumber, manifest.Version, progress, telemetry), cancelToken);
                return imagePath;
            }
            finally
            {
                m_gate.Release();
            }
        }
    }
}
