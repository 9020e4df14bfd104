using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Settings;

namespace Dorleren.Omt.Service.Download
{
    /// <summary>
    /// The download service that clients call: it hands the downloads of a job to the file
    /// downloader and answers with the downloaded files.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DownloadService : IDownloadService
    {
        private readonly IFileDownloader m_fileDownloader;

        public DownloadService(IFileDownloader fileDownloader)
        {
            m_fileDownloader = fileDownloader ?? throw new ArgumentNullException(nameof(fileDownloader));
        }

        public async Task<DownloadResponse> DownloadAsync(DownloadRequest request)
        {
            var response = await m_fileDownloader.DownloadAsync(request.Downloadables, CancellationToken.None, null);
            return new DownloadResponse(request.JobId, response.Deliverables.Concat(response.ManifestGroups.SelectMany(g => g.ManifestDownloads)));
        }

        public void SetDownloadPriority(DownloadPriority priority)
        {
            m_fileDownloader.DownloadPriority = priority;
        }

        /// <summary>
        /// Keeps the weekly schedule in the application settings, one hour mask a day (bit n = hour n). The
        /// schedule's first day is the culture's first day of the week when the offset is 0, else the offset's day
        /// (1 = Monday, 7 = Sunday).
        /// </summary>
        public Task SetDownloadScheduleAsync(DownloadScheduleRequest request)
        {
            var firstDay = request.StartOfWeekOffset == 0 ? (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek : request.StartOfWeekOffset;
            var settings = ApplicationSettings.Get();
            for (int i = 0; i < request.Schedule.Length; i++)
            {
                settings.BackgroundDownloadSchedule[(DayOfWeek)((firstDay + i) % 7)] = request.Schedule[i].Select((on, hour) => on ? 1 << hour : 0).Sum();
            }
            settings.Save();
            return Task.CompletedTask;
        }
    }
}
