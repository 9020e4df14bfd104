/*
 * Estimates durations and rates. It gives download time from a byte size and rates for download,
 * SD card build, SD card copy and device transfer. It also estimates update times on a device for
 * detailed maps, one or several universal map options, Gemini maps, software, a plain size, or a
 * set of downloadables.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Updates.Map;
using Networking.Omt.Dto.UniversalMaps;
using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Update.Software;

namespace Dorleren.Omt.Express.UI.Util
{ 
    public interface IOperationEstimationCalculator
    {
        Task<TimeSpan> GetDownloadEstimationAsync(long size);

        Task<double> GetEstimatedDownloadRateAsync();

        /// <summary>
        /// The SD card rates are returned synchronously, unlike the awaited download rate.
        /// </summary>
        double GetEstimatedSdCardBuildRate();

        double GetEstimatedSdCardCopyRate();

        double GetEstimatedTransferRate(IClientDevice device);

        Task<TimeSpan> GetMapUpdateTimeEstimateAsync(IClientDevice device, DetailedMapUpdate mapUpdate, long bytesDownloaded);

        Task<TimeSpan> GetUniversalMapUpdateTimeEstimateAsync(IClientDevice device, MapInstallOption option);

        /// <summary>
        /// Takes an array of options and returns a single estimate for all of them.
        /// </summary>
        Task<TimeSpan> GetUniversalMapsUpdateTimeEstimateAsync(IClientDevice device, MapInstallOption[] options);

        Task<TimeSpan> GetGeminiMapUpdateTimeEstimateAsync(IClientDevice device, long size);

        Task<TimeSpan> GetSoftwareTimeEstimateAsync(IClientDevice device, ISoftwareUpdate update);

        Task<TimeSpan> GetUpdateTimeEstimateAsync(IClientDevice device, long size);

        /// <summary>
        /// transferRate defaults to 0 when the caller passes no rate.
        /// </summary>
        Task<TimeSpan> GetDownloadTimeEstimateAsync(IEnumerable<IDownloadable> downloadables, double transferRate = 0);
    }
}
