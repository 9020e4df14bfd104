/*
 * Turns byte counts into time estimates by dividing by bytes-per-second rates. An update estimate
 * adds two parts: downloading what is still to fetch at the download rate, then copying the whole
 * size to the device at its transfer rate. Every public update estimate passes a size to the
 * private three-argument GetUpdateTimeEstimateAsync. No state is shared, so calls can come in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;
using Networking.Omt.Dto.UniversalMaps;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// Estimates how long downloads, SD card builds and copies to a device take: from a device's
    /// historical transfer speed where it has one, else from nominal rates.
    /// </summary>
    public class OperationEstimationCalculator : IOperationEstimationCalculator
    {
        /// <summary>Bytes per second assumed for a download.</summary>
        public const double NominalDownloadRate = 1024 * 1024;

        /// <summary>Bytes per second assumed for writing to a device before one has been measured.</summary>
        public const double NominalTransferRate = 2 * 1024 * 1024;

        public const double SdCardBuildRate = 4 * 1024 * 1024;

        public const double SdCardCopyRate = 8 * 1024 * 1024;

        public Task<double> GetEstimatedDownloadRateAsync() => Task.FromResult(NominalDownloadRate);

        public async Task<TimeSpan> GetDownloadEstimationAsync(long size) =>
            ToTime(size, await GetEstimatedDownloadRateAsync());

        public double GetEstimatedSdCardBuildRate() => SdCardBuildRate;

        public double GetEstimatedSdCardCopyRate() => SdCardCopyRate;

        public double GetEstimatedTransferRate(IClientDevice device)
        {
            // A null device, null settings, or a stored speed of zero or less all fall back to the
            // nominal transfer rate.
            var historical = device?.Settings?.HistoricalTransferSpeed ?? 0;
            return historical > 0 ? historical : NominalTransferRate;
        }

        public Task<TimeSpan> GetMapUpdateTimeEstimateAsync(IClientDevice device, DetailedMapUpdate mapUpdate, long bytesDownloaded)
        {
            // For a 10 MiB map with 4 MiB already fetched, with no measured speed, this is a 6 s
            // download at 1 MiB/s plus a 5 s copy at 2 MiB/s, so 11 s. Math.Max keeps the
            // remaining download at zero when more bytes are reported than the map holds.
            var size = mapUpdate?.DeviceMapUpdate?.Content?.Sum(c => c.ImageSize) ?? 0;
            return GetUpdateTimeEstimateAsync(device, size, Math.Max(0, size - bytesDownloaded));
        }

        public Task<TimeSpan> GetUniversalMapUpdateTimeEstimateAsync(IClientDevice device, MapInstallOption option) =>
            GetUniversalMapsUpdateTimeEstimateAsync(device, new[] { option });

        /// <summary>
        /// A null array counts as zero bytes, and null entries inside it are skipped.
        /// </summary>
        public Task<TimeSpan> GetUniversalMapsUpdateTimeEstimateAsync(IClientDevice device, MapInstallOption[] options) =>
            GetUpdateTimeEstimateAsync(device, options?.Where(o => o != null).Sum(o => o.SizeInBytes) ?? 0);

        public Task<TimeSpan> GetGeminiMapUpdateTimeEstimateAsync(IClientDevice device, long size) =>
            GetUpdateTimeEstimateAsync(device, size);

        public Task<TimeSpan> GetSoftwareTimeEstimateAsync(IClientDevice device, ISoftwareUpdate update) =>
            GetUpdateTimeEstimateAsync(device, update?.Downloadable?.Size ?? 0);

        /// <summary>
        /// Nothing is fetched yet, so the full size is both downloaded and copied.
        /// </summary>
        public Task<TimeSpan> GetUpdateTimeEstimateAsync(IClientDevice device, long size) =>
            GetUpdateTimeEstimateAsync(device, size, size);

        public async Task<TimeSpan> GetDownloadTimeEstimateAsync(IEnumerable<IDownloadable> downloadables, double transferRate = 0)
        {
            var size = downloadables?.Sum(d => d?.Size ?? 0) ?? 0;
            // A rate of zero or less, including the default, means the nominal download rate is
            // used.
            var rate = transferRate > 0 ? transferRate : await GetEstimatedDownloadRateAsync();
            return ToTime(size, rate);
        }

        /// <summary>The download of what is left to fetch, then the copy of the whole size to the device.</summary>
        private async Task<TimeSpan> GetUpdateTimeEstimateAsync(IClientDevice device, long size, long sizeToDownload) =>
            await GetDownloadEstimationAsync(sizeToDownload) + ToTime(size, GetEstimatedTransferRate(device));

        /// <summary>
        /// A size or rate of zero or less gives zero rather than dividing by zero. For example, 3
        /// MiB at 1 MiB/s gives 3 seconds.
        /// </summary>
        private static TimeSpan ToTime(long size, double bytesPerSecond) =>
            size <= 0 || bytesPerSecond <= 0 ? TimeSpan.Zero : TimeSpan.FromSeconds(size / bytesPerSecond);
    }
}
