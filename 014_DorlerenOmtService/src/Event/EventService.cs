/*
 * Both public calls build one zip in memory with CreateReport and hand it to the application
 * service's SendErrorReport. A plain error event goes without a reference code and carries logs
 * only on request. A log submission always adds the logs, passes the reference code and reports
 * whether any log made it into the zip.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Faults;
using Networking;
using Networking.Omt;
using Newtonsoft.Json;
using NLog;

namespace Dorleren.Omt.Service.Event
{
    /// <summary>
    /// Sends error reports to the application service: a zip holding the error event and, when asked, this program's
    /// log files (the *.log files under the common application data's Dorleren/Logs). A log submission names the
    /// reference code that support gave; a code the service does not know is answered as CustomServerErrorFault.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class EventService : IEventService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private readonly IApplicationService m_applicationService;

        public EventService(IApplicationService applicationService)
        {
            m_applicationService = applicationService ?? throw new ArgumentNullException(nameof(applicationService));
        }

        /// <summary>
        /// Used both to find the logs and to cut their entry names, so that ...\Logs\Sub\a.log is
        /// stored as Logs/Sub/a.log.
        /// </summary>
        public static string LogsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Dorleren", "Logs");

        public async Task ReportErrorEventAsync(ErrorEventRequest errorRequest, bool sendLogs, string optionalMessage)
        {
            if (errorRequest == null)
            {
                throw new ArgumentNullException(nameof(errorRequest));
            }

            Logger.Error("Error event from {0}: {1}", errorRequest.ErrorEvent?.ApplicationComponent, errorRequest.ErrorEvent?.Message);
            // The log count is discarded here; the caller learns nothing about which logs were
            // included.
            await m_applicationService.SendErrorReport(null, CreateReport(errorRequest.ErrorEvent, sendLogs, out _), optionalMessage ?? string.Empty);
        }

        public async Task<SubmitLogsResponse> SubmitLogsAsync(SubmitLogsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // Logs are always requested here, unlike ReportErrorEventAsync, which adds them only
            // when sendLogs is set.
            var report = CreateReport(request.ErrorEvent, true, out var logCount);
            try
            {
                await m_applicationService.SendErrorReport(request.ReferenceCode, report, request.ErrorEvent?.Message ?? string.Empty);
            }
            catch (RestRequestException e) when (e.StatusCode == HttpStatusCode.NotFound)
            {
                throw new FaultException<CustomServerErrorFault>(new CustomServerErrorFault(e.GetType().Name, e.Message, "Unknown reference code " + request.ReferenceCode), e.Message);
            }

            // False when no log could be added, e.g. a missing log folder, even though the report
            // with the event alone was still sent.
            return new SubmitLogsResponse(logCount > 0);
        }

        private static byte[] CreateReport(ErrorEvent errorEvent, bool withLogs, out int logCount)
        {
            logCount = 0;
            using (var stream = new MemoryStream())
            {
                // leaveOpen keeps the stream usable after the archive is disposed; disposing the
                // archive first writes its directory, so ToArray below sees a complete zip.
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    var eventBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(errorEvent));
                    using (var entry = zip.CreateEntry("ErrorEvent.json").Open())
                    {
                        entry.Write(eventBytes, 0, eventBytes.Length);
                    }

                    // A missing log folder gives no logs rather than an exception.
                    var logs = withLogs && Directory.Exists(LogsPath) ? Directory.GetFiles(LogsPath, "*.log", SearchOption.AllDirectories) : new string[0];
                    foreach (var log in logs)
                    {
                        try
                        {
                            // FileShare.ReadWrite lets logs that the logger still holds open for
                            // writing be read. The file is opened before its entry is created, so
                            // a log that can't be opened leaves no entry.
                            using (var input = File.Open(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            using (var entry = zip.CreateEntry("Logs/" + log.Substring(LogsPath.Length + 1).Replace('\\', '/')).Open())
                            {
                                input.CopyTo(entry);
                            }
                            // Counted only after the copy finished; an IOException skips the count
                            // and moves on to the next log.
                            logCount++;
                        }
                        catch (IOException e)
                        {
                            Logger.Warn(e, "Unable to add log at {0}", log);
                        }
                    }
                }

                // Runs after the archive is disposed, so the bytes hold the finished zip.
                return stream.ToArray();
            }
        }
    }
}
