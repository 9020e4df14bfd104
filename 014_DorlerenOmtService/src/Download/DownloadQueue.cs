/*
 * Runs a download queue that turns downloadables into local files under a base path, reusing files
 * already on disk that pass an MD5 or length check and fetching the rest through downloaders built
 * by a factory. Public DownloadAsync expands manifest entries and feeds every item through
 * dataflow blocks bounded by MaxDownloads. Each item is verified and then queued into m_pending. A
 * background thread, started on demand, runs QueueLoop: every LoopTick it moves items into
 * m_running, settles their completion sources, retries failures on the next host and pushes
 * progress to shared providers. Start clears the temp folder and launches a cleanup of old cache
 * files, which the first verification cancels and awaits before touching disk.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Autofac;
using Dorleren.Cartography.MyDownloader.Core;
using Dorleren.Omt.Shared.Net;
using Dorleren.Omt.Service.Configuration;
using Dorleren.Omt.Service.Download.Util;
using Dorleren.Omt.Service.GLib;
using Dorleren.Omt.Service.Shared.IO;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Util.Progress;
using Dorleren.Omt.Util.IO;
using NLog;

namespace Dorleren.Omt.Service.Download
{
    public class DownloadQueue : IDownloadQueue, IFileDownloader, IStartable
    {
        /// <summary>
        /// Age in days after which cached files and empty folders are deleted; a file must be older
        /// than this by both write time and creation time.
        /// </summary>
        private const int CacheExpirationDuration = 30;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards m_pending, m_running and m_thread; it is taken both by callers of the public
        /// methods and by the queue thread.
        /// </summary>
        private readonly object m_locker = new object();
        /// <summary>
        /// Items waiting for a free slot; Tick starts them from the front, so they run in the order
        /// they were queued.
        /// </summary>
        private readonly List<IDownloadQueueItem> m_pending = new List<IDownloadQueueItem>();
        private readonly IDownloaderFactory m_downloaderFactory;
        /// <summary>
        /// Items whose downloader has been started; Tick only tops this list up while its count is
        /// below MaxDownloads.
        /// </summary>
        private readonly List<IDownloadQueueItem> m_running = new List<IDownloadQueueItem>();
        /// <summary>
        /// Links each progress provider to the queue items reporting into it; Tick drops a provider
        /// once all its items are complete or any has failed.
        /// </summary>
        private readonly ConcurrentLookup<MutableProgressProvider, IDownloadQueueItem> m_progresses = new ConcurrentLookup<MutableProgressProvider, IDownloadQueueItem>();
        private string m_path;
        /// <summary>
        /// Queue thread; it is null or dead while idle and is recreated by QueueItem when new work
        /// arrives.
        /// </summary>
        private Thread m_thread;

        public int MaxDownloads { get; private set; }

        public int Segments { get; private set; }

        public DownloadQueueMode QueueMode { get; private set; }

        /// <summary>
        /// Receives the summed rate of the running items on each tick in Background mode; its
        /// Average is stored as the historical speed after long downloads.
        /// </summary>
        private readonly SampleBuffer m_averageRateBuffer;
        private Task m_cleanupTask;
        private readonly CancellationTokenSource m_cleanupTaskCanceller;
        private readonly IFileUtil m_fileUtil;
        private readonly IConfigurationService m_configurationService;
        /// <summary>
        /// Builds the progress provider for one public DownloadAsync call from the expected total
        /// bytes, the caller's progress sink and the token.
        /// </summary>
        private readonly Func<long, IProgress<ITransferProgress>, CancellationToken, MutableProgressProvider> m_providerFactory;
        private readonly HttpMessageHandler m_httpHandler;

        /// <summary>
        /// Sleep between queue loop iterations; completion, retries and progress are noticed at
        /// most this often.
        /// </summary>
        public static readonly TimeSpan LoopTick = TimeSpan.FromMilliseconds(250d);

        /// <summary>
        /// Throws on a null fileUtil, configService, httpHandler or providerFactory; path and
        /// factory are not checked here, and an empty path makes GenerateLocalPath throw later. The
        /// defaults are one download at a time, one segment and Background mode.
        /// </summary>
        public DownloadQueue(string path, IDownloaderFactory factory, IFileUtil fileUtil, IConfigurationService configService, HttpMessageHandler httpHandler, Func<long, IProgress<ITransferProgress>, CancellationToken, MutableProgressProvider> providerFactory)
        {
            if (fileUtil == null)
            {
                throw new ArgumentNullException("fileUtil");
            }

            if (configService == null)
            {
                throw new ArgumentNullException("configService");
            }

            if (httpHandler == null)
            {
                throw new ArgumentNullException("httpHandler");
            }

            if (providerFactory == null)
            {
                throw new ArgumentNullException("providerFactory");
            }

            m_configurationService = configService;
            m_httpHandler = httpHandler;

            m_path = path;
            m_downloaderFactory = factory;
            m_providerFactory = providerFactory;
            m_fileUtil = fileUtil;
            MaxDownloads = 1;
            Segments = 1;
            QueueMode = DownloadQueueMode.Background;

            m_averageRateBuffer = new SampleBuffer(7200, 0d);
            m_cleanupTaskCanceller = new CancellationTokenSource();
        }

        public string DownloadPath
        {
            get { return m_path; }
            // Null, empty or whitespace values are all rejected with ArgumentNullException, so the
            // base path can never be blanked through this setter.
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentNullException("DownloadPath");
                }

                m_path = value;
            }
        }

        /// <summary>
        /// True while any item is pending or running, including retries queued by Tick.
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                return m_pending.Any() || m_running.Any();
            }
        }

        /// <summary>
        /// Called by the container once it is built. It removes partial files left in Temp, logging
        /// and ignoring any failure, and then starts the cache cleanup without awaiting it.
        /// </summary>
        public void Start()
        {
            try
            {
                string path = PathUtil.SafeCombine(m_path, "Temp");

                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to delete DownloadQueue's temp directory", ex);
            }

            //intentionally fire and forget
            m_cleanupTask = CleanupOldDownloadsAsync(m_cleanupTaskCanceller.Token);
            // The continuation only observes the outcome, so a cancelled or failed cleanup is
            // logged instead of being left unobserved.
            m_cleanupTask.ContinueWith(task => WhenCleanupCompletesAsync(true));
        }

        /// <summary>
        /// For a downloadable with a ManifestUrl the files land in the manifest groups, so this
        /// returns null; for a plain one it returns its single file.
        /// </summary>
        public async Task<IDownloadFile> DownloadDeliverableAsync(IDownloadable downloadable, CancellationToken token, IProgress<ITransferProgress> progress)
        {
            var responses = await DownloadAsync(new[] { downloadable }, token, progress).ConfigureAwait(false);

            return responses.Deliverables.SingleOrDefault();
        }

        /// <summary>
        /// Only directly downloaded deliverables are listed; files fetched through manifests are
        /// left out of the result.
        /// </summary>
        public async Task<IList<IDownloadFile>> DownloadDeliverablesAsync(IEnumerable<IDownloadable> downloadables, CancellationToken token, IProgress<ITransferProgress> progress)
        {
            var response = await DownloadAsync(downloadables, token, progress).ConfigureAwait(false);

            return response.Deliverables.ToList();
        }

        public async Task<DownloadQueueResponse> DownloadAsync(IDownloadable downloadable, CancellationToken token, IProgress<ITransferProgress> progress)
        {
            if (downloadable == null)
            {
                throw new ArgumentNullException("downloadable");
            }

            return await DownloadAsync(new[] { downloadable }, token, progress);
        }

        /// <summary>
        /// A null sequence is treated as empty. The provider's total counts only top-level sizes,
        /// with null as zero: sizes 100, null and 50 give an expected 150 bytes, and manifest
        /// entries add nothing to it.
        /// </summary>
        public async Task<DownloadQueueResponse> DownloadAsync(IEnumerable<IDownloadable> downloads, CancellationToken token, IProgress<ITransferProgress> progress)
        {
            var downloadables = downloads?.ToList() ?? new List<IDownloadable>();
            var totalAttempted = downloadables.Sum(download => download.Size ?? 0);
            var provider = m_providerFactory(totalAttempted, progress, token);

            var client = new HttpClient(m_httpHandler);

            var deliverableResults = new ConcurrentBag<IDownloadFile>();
            var manifestResults = new ConcurrentLookup<IDownloadable, IDownloadFile>(new DownloadableComparer());

            // BoundedCapacity equal to the parallelism makes SendAsync wait while every slot is
            // busy, so manifest fetching and submission keep pace with the downloads. The two
            // blocks each get this limit, but the queue itself still runs at most MaxDownloads
            // items at once.
            var options = new ExecutionDataflowBlockOptions()
            {
                BoundedCapacity = MaxDownloads,
                MaxDegreeOfParallelism = MaxDownloads,
                CancellationToken = token,
            };

            // Handlers run in parallel, so each result goes into a concurrent bag.
            var deliverableBlock = new ActionBlock<IDownloadable>(async x =>
            {
                var result = await DownloadAsync(x, provider, token);

                deliverableResults.Add(result);
            }, options);

            // Each manifest entry is downloaded on its own and filed under its parent
            // downloadable; DownloadableComparer groups parents by DownloadKey.
            var manifestBlock = new ActionBlock<Tuple<IDownloadable, IDownloadable>>(async x =>
            {
                var result = await DownloadAsync(x.Item2, provider, token);

                manifestResults.Add(x.Item1, result);
            }, options);

            foreach (var download in downloadables)
            {
                if (download.ManifestUrl != null)
                {
                    // Manifests are fetched one at a time, so a slow manifest holds back the
                    // submission of the downloadables after it.
                    var downloadableManifestEntries = await client.DownloadManifestAsync(download.ManifestUrl, download.AssociatedUpdateKey, download.DownloadHosts);

                    foreach (var entry in downloadableManifestEntries)
                    {
                        await manifestBlock.SendAsync(Tuple.Create(download, entry), token);
                    }
                }
                else
                {
                    await deliverableBlock.SendAsync(download, token);
                }
            }

            //Make sure the ODM doesn't wait until cancellation (forever) if we don't send any messages
            //https://msdn.microsoft.com/en-us/library/hh160428.aspx
            deliverableBlock.Complete();
            manifestBlock.Complete();

            // If a handler throws, its block faults and this await rethrows, so the call fails
            // instead of returning partial results.
            await deliverableBlock.Completion;
            await manifestBlock.Completion;

            // Each group pairs a parent downloadable with the files downloaded from its manifest.
            var results = manifestResults.Select(x => new DownloadQueueResponse.ManifestGroup(x.Key, x.Value));

            return new DownloadQueueResponse(deliverableResults, results);
        }

        /// <summary>
        /// Manifest entries are checked recursively through this same method. A plain item reports
        /// InProgress when a matching queue item is working; otherwise its final file is verified
        /// on disk, which also cancels and awaits the startup cleanup.
        /// </summary>
        public async Task<IList<DownloadFileInfo>> CheckStatusAsync(IEnumerable<IDownloadable> downloadables, CancellationToken token)
        {
            var client = new HttpClient(m_httpHandler);

            var infos = new List<DownloadFileInfo>();

            foreach (var download in downloadables)
            {
                token.ThrowIfCancellationRequested();

                if (download.ManifestUrl != null)
                {
                    var entries = await client.DownloadManifestAsync(download.ManifestUrl, download.AssociatedUpdateKey, download.DownloadHosts);

                    infos.AddRange(await CheckStatusAsync(entries, token));
                }
                else
                {
                    var queueItem = GetItem(download);
                    var path = GenerateLocalPath(m_path, download);

                    DownloadStatus status;

                    if (queueItem != null && queueItem.IsWorking() == true)
                    {
                        status = DownloadStatus.InProgress;
                    }
                    else
                    {
                        status = await VerifyAsync(download, path, token);
                    }

                    infos.Add(new DownloadFileInfo(path, status));
                }
            }

            return infos;
        }

        /// <summary>
        /// The new values apply to the dataflow limits of the next DownloadAsync call, to the
        /// segment count of downloaders created later, and to the fill limit and host list used by
        /// the next tick.
        /// </summary>
        public void Configure(int maxDownloads, int segments, DownloadQueueMode mode)
        {
            if (maxDownloads < 1)
            {
                throw new ArgumentException("Max downloads must be one or greater.");
            }

            if (segments < 1)
            {
                throw new ArgumentException("Segments must be one or greater.");
            }

            MaxDownloads = maxDownloads;
            Segments = segments;
            QueueMode = mode;
        }

        /// <summary>
        /// Adds the Size of each downloadable whose final file exists, without checking its
        /// content; a null Size adds zero. For files of 10 and 20 bytes where only the second
        /// exists, the result is 20.
        /// </summary>
        public Task<long> GetCompletedDownloadsAsync(IEnumerable<IDownloadable> downloads)
        {
            return Task.Run(() =>
            {
                // Figure out accumulated downloaded size.
                long totalDownloadedSize = 0;
                foreach (IDownloadable downloadable in downloads)
                {
                    var localFile = GenerateLocalPath(m_path, downloadable);
                    if (File.Exists(localFile) == true)
                    {
                        totalDownloadedSize += downloadable.Size.GetValueOrDefault();
                    }
                }
                return totalDownloadedSize;
            });
        }

        /// <summary>
        /// Only running items are considered: a pending, finished or unknown key yields 0, and the
        /// first running match wins.
        /// </summary>
        public Task<long> GetCompletedDownloadBytesAsync(string downloadableKey)
        {
            return Task.Run(() =>
            {
                long totalDownloadedSize = 0;

                lock (m_locker)
                {
                    IDownloadQueueItem downloadQueue = m_running.FirstOrDefault(x => x.Downloadable.DownloadKey == downloadableKey);
                    if (downloadQueue != null)
                    {
                        totalDownloadedSize = downloadQueue.ProgressProvider.LastCompletedProgress;
                    }
                }

                return totalDownloadedSize;
            });
        }

        /// <summary>
        /// Sums the last completed progress of every running item whose key is in the list; pending
        /// items contribute nothing.
        /// </summary>
        public Task<long> GetAllCompletedDownloadBytesAsync(IList<String> downloadableKeys)
        {
            return Task.Run(() =>
            {
                lock (m_locker)
                {
                    return m_running.Where(x => downloadableKeys.Contains(x.Downloadable.DownloadKey)).Sum(x => x.ProgressProvider.LastCompletedProgress);
                }
            });
        }

        /// <summary>
        /// Cancels the cache cleanup and waits for it so that deletion cannot race with the file
        /// checks. After the first call the token is already cancelled and the wait returns at
        /// once. A file is Complete when its MD5 matches ignoring case or, only when no MD5 is
        /// given, when its length equals Size; a missing file, a wrong MD5 or a null Size gives
        /// NotStarted.
        /// </summary>
        private async Task<DownloadStatus> VerifyAsync(IDownloadable downloadable, string path, CancellationToken token)
        {
            m_cleanupTaskCanceller.Cancel();
            await WhenCleanupCompletesAsync(false);

            if (File.Exists(path) == false)
            {
                Logger.Info("{0} does not exist", path);
                return DownloadStatus.NotStarted;
            }

            if (String.IsNullOrWhiteSpace(downloadable.DeliverableMd5) == false)
            {
                // The token only keeps the hash from starting; once it has started it runs to the
                // end.
                var deliverableMd5 = await Task.Run(() => m_fileUtil.ComputeMd5(path), token).ConfigureAwait(false);

                if (downloadable.DeliverableMd5.Equals(deliverableMd5, StringComparison.InvariantCultureIgnoreCase) == true)
                {
                    Logger.Info("{0} already exists with correct MD5.", path);
                    return DownloadStatus.Complete;
                }

                Logger.Warn("MD5 does not match for {0}", path);
                Logger.Warn("Expected: {0} - Actual: {1}", downloadable.DeliverableMd5, deliverableMd5.ToLower());
                return DownloadStatus.NotStarted;
            }

            // If no MD5 is available, will validate based on full file length.
            if (downloadable.Size == new FileInfo(path).Length)
            {
                Logger.Info("{0} already exists and has the correct length", path);
                return DownloadStatus.Complete;
            }

            return DownloadStatus.NotStarted;
        }

        /// <summary>
        /// Resolves one item end to end. A verified file is returned at once and counted in
        /// progress as fully done. Otherwise any stale file at the final path is deleted, the
        /// folder is created and the item is queued, and the call waits on the item's completion
        /// source, which Tick or the cancellation callback settles.
        /// </summary>
        private async Task<IDownloadFile> DownloadAsync(IDownloadable downloadable, MutableProgressProvider progressProvider, CancellationToken token)
        {
            if (downloadable == null)
            {
                throw new ArgumentNullException("downloadable");
            }

            var path = GenerateLocalPath(m_path, downloadable);
            var status = await VerifyAsync(downloadable, path, token);

            if (status == DownloadStatus.Complete)
            {
                var file = new DownloadFile(downloadable.DownloadKey, path, downloadable.DeliverableMd5);

                progressProvider.Update(downloadable.DownloadKey, downloadable.Size ?? 0L);

                return file;
            }

            if (status != DownloadStatus.Complete && status != DownloadStatus.InProgress)
            {
                try
                {
                    // A partial or mismatched file at the final path is removed so the finished
                    // download can take its place; a failure is only logged.
                    File.Delete(path);
                }
                catch (Exception ex)
                {
                    Logger.Debug("Unable to delete file.", ex);
                }
            }

            var folder = Path.GetDirectoryName(path);

            if (folder != null)
            {
                // The folder must exist for Tick to move the finished file into it.
                Directory.CreateDirectory(folder);
            }

            var startTime = Stopwatch.StartNew();
            // When an item for the same DeliverablePathAndQuery is already queued or running, that
            // item is returned and this call waits on its completion source; the new source passed
            // here is then unused.
            var item = QueueItem(downloadable, new TaskCompletionSource<IDownloadFile>(), progressProvider, 0);
            IDownloadFile result;

            // If the token is already cancelled, the callback runs immediately; otherwise it runs
            // on the thread that cancels. It stops the downloader, removes the partial file and
            // every reference to the item, then cancels the task, so the await below throws.
            // Disposing the registration after the await keeps a late cancellation from touching a
            // finished item.
            using (token.Register(() =>
            {
                item.Downloader.Pause();
                item.Downloader.WaitForConclusion();

                //Per TFS: 659562, we are having issues deleting open files and the files are sometimes linger.
                try
                {
                    if (File.Exists(item.Downloader.LocalFile))
                    {
                        File.Delete(item.Downloader.LocalFile);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Debug("Unable to delete file after ending the download.", ex);
                }

                m_progresses.Remove(progressProvider, item);

                lock (m_locker)
                {
                    m_pending.Remove(item);
                    m_running.Remove(item);
                }

                item.TaskCompletionSource.TrySetCanceled();
            }))
            {
                result = await item.TaskCompletionSource.Task;
            }

            // Foreground downloads and downloads that finish within 60 seconds leave the stored
            // historical speed unchanged.
            if (QueueMode == DownloadQueueMode.Background && startTime.Elapsed.TotalSeconds > 60)
            {
                await SetHistoricalDownloadSpeedAsync(m_averageRateBuffer.Average).ConfigureAwait(false);
            }

            return result;
        }

        /// <summary>
        /// The retry count indexes the host list for the current mode: 0 picks the first host and 1
        /// the second, and with two hosts a count of 2 yields null. The chosen host is used as the
        /// base for the path and query, and the result is tokenized.
        /// </summary>
        private string GetRemoteUrl(IDownloadable download, int retries)
        {
            var manifest = download.DownloadHosts;

            if (manifest == null)
            {
                throw new ArgumentException("QueueItem is invalid. DownloadHosts can not be null.");
            }

            var hosts = QueueMode == DownloadQueueMode.Background ? manifest.BackgroundHosts : manifest.ForegroundHosts;

            var host = hosts.Count <= retries ? null : hosts[retries];

            if (host == null)
            {
                return null;
            }

            Uri url;

            if (Uri.TryCreate(host, download.DeliverablePathAndQuery, out url))
            {
                return URLToken.TokenizeUrl(url.ToString());
            }

            Logger.Error("Error creating URL from parts {0}, {1}.", host, download.DeliverablePathAndQuery);

            return null;
        }

        /// <summary>
        /// Mirrors the index bound in GetRemoteUrl without building a URL; for example, retries 1
        /// with a single host returns false.
        /// </summary>
        private bool CanQueue(IDownloadable downloadable, int retries)
        {
            if (downloadable.DownloadHosts == null)
            {
                return false;
            }

            var requestableHosts = QueueMode == DownloadQueueMode.Background ? downloadable.DownloadHosts.BackgroundHosts : downloadable.DownloadHosts.ForegroundHosts;
            return requestableHosts.Count > retries;
        }

        /// <summary>
        /// Deduplicates by DeliverablePathAndQuery. A new item gets the URL for its retry index, a
        /// fresh temp path and a downloader, and the queue thread is started if none is alive. Tick
        /// also calls this on the queue thread to requeue, passing the original completion source
        /// so the first awaiter sees the final outcome.
        /// </summary>
        private IDownloadQueueItem QueueItem(IDownloadable downloadable, TaskCompletionSource<IDownloadFile> tcs, MutableProgressProvider progressProvider, int retries)
        {
            IDownloadQueueItem item;

            lock (m_locker)
            {
                item = GetItem(downloadable);

                if (item == null)
                {
                    var remotePath = GetRemoteUrl(downloadable, retries);

                    if (remotePath == null)
                    {
                        // Thrown when the retry index has no host or the URL could not be built;
                        // callers on the retry path test CanQueue first.
                        throw new InvalidOperationException("Attempted illegal queue operation. Check CanQueue first.");
                    }

                    var temp = GenerateTempPath(m_path, downloadable);
                    var verifyChecksum = !String.IsNullOrWhiteSpace(downloadable.DeliverableMd5);
                    var md5 = downloadable.DeliverableMd5 ?? String.Empty;

                    var resourceLocation = ResourceLocation.FromURL(remotePath);

                    // Downloader creation is also serialized on the factory object itself.
                    lock (m_downloaderFactory)
                    {
                        var downloader = m_downloaderFactory.Create(resourceLocation, null, temp, Segments, verifyChecksum, md5, true);

                        item = new DownloadQueueItem(downloadable, downloader, tcs, progressProvider, retries);
                    }

                    m_pending.Add(item);

                    // Checking under m_locker pairs with HasQueuedWork clearing m_thread under the
                    // same lock, so an item added just as the loop exits still gets a new thread.
                    if (m_thread == null || !m_thread.IsAlive)
                    {
                        m_thread = new Thread(QueueLoop);

                        m_thread.Start();
                    }
                }
            }

            if (progressProvider != null)
            {
                // Registers the item so Tick reports its progress; DownloadQueueItemComparer
                // decides whether an existing entry for the provider is replaced.
                m_progresses.AddOrReplace(progressProvider, item, new DownloadQueueItemComparer());
            }

            return item;
        }

        /// <summary>
        /// Running items are searched before pending ones. Matching is by DeliverablePathAndQuery,
        /// not by key, so two downloadables with the same path share one item. The lock is
        /// re-entrant, so calls from inside QueueItem's lock are fine.
        /// </summary>
        private IDownloadQueueItem GetItem(IDownloadable downloadable)
        {
            lock (m_locker)
            {
                var running = m_running.FirstOrDefault(x => x.Downloadable.DeliverablePathAndQuery == downloadable.DeliverablePathAndQuery);

                if (running != null)
                {
                    return running;
                }

                return m_pending.FirstOrDefault(x => x.Downloadable.DeliverablePathAndQuery == downloadable.DeliverablePathAndQuery);
            }
        }

        /// <summary>
        /// Loops until both lists are empty. If a Tick throws, every running and pending item is
        /// failed with that exception, the lists are emptied and the thread ends; the next
        /// QueueItem starts a new one.
        /// </summary>
        private void QueueLoop()
        {
            while (HasQueuedWork())
            {
                try
                {
                    Tick();
                }
                catch (Exception ex)
                {
                    Logger.Warn("Unhandled exception in download queue loop. Failing all running downloads...", ex);

                    List<IDownloadQueueItem> running;

                    lock (m_locker)
                    {
                        running = m_running.Concat(m_pending).ToList();
                        m_running.Clear();
                        m_pending.Clear();
                        m_thread = null;
                    }

                    foreach (var item in running)
                    {
                        item.TaskCompletionSource.TrySetException(ex);
                    }

                    break;
                }

                Thread.Sleep(LoopTick);
            }
        }

        /// <summary>
        /// Clears m_thread while still holding the lock when there is no work, which lets QueueItem
        /// tell that a new thread is needed.
        /// </summary>
        private bool HasQueuedWork()
        {
            lock (m_locker)
            {
                if (m_pending.Count > 0 || m_running.Count > 0)
                {
                    return true;
                }

                m_thread = null;
                return false;
            }
        }

        /// <summary>
        /// Works in four steps: it takes finished items out of m_running under the lock, settles
        /// them outside it (file moves, retries), fills free slots from m_pending, and then pushes
        /// progress to every provider.
        /// </summary>
        private void Tick()
        {
            List<IDownloadQueueItem> complete;

            lock (m_locker)
            {
                complete = m_running.Where(x => x.Downloader.IsComplete()).ToList();

                foreach (var item in complete)
                {
                    m_running.Remove(item);
                }
            }

            foreach (var item in complete)
            {
                switch (item.Downloader.State)
                {
                    case DownloaderState.Cancelled:
                        {
                            var ex = new OperationCanceledException(String.Format("Download cancelled for {0}.", item.Downloader));
                            item.TaskCompletionSource.TrySetException(ex);
                        }
                        break;

                    case DownloaderState.Failed:
                        if (item.Downloader.Errors.Any())
                        {
                            Logger.Warn(string.Format("Download failed for {0}.", item.Downloader), item.Downloader.Errors.First());
                        }

                        // A retry needs another host in the current mode's list and at least one
                        // WebException or InvalidMD5Exception among the errors; any other error
                        // fails at once. With two hosts, a web error on retry 0 requeues at index
                        // 1, and a second failure faults the task.
                        if (CanQueue(item.Downloadable, item.Retries + 1))
                        {
                            if (item.Downloader.Errors.Any(x => x is WebException || x is InvalidMD5Exception))
                            {
                                Logger.Warn("Requeueing download {0}", item.Downloader);
                                // The retry goes to the back of m_pending and can start in the
                                // fill step of this same tick.
                                QueueItem(item.Downloadable, item.TaskCompletionSource, item.ProgressProvider, item.Retries + 1);
                                break;
                            }
                        }

                        // Faults the task with all of the downloader's errors.
                        item.TaskCompletionSource.TrySetException(item.Downloader.Errors);

                        break;

                    case DownloaderState.Completed:
                        // When the downloader's file exists it is moved to the generated local
                        // path, replacing any file already there; otherwise the downloader's path
                        // is reported unchanged.
                        var path = item.Downloader.LocalFile;

                        //Normally, downloader names the final file successfully so below chunk won't happen.
                        //But in the case that a user tries to download a locale he already has we actually have to rename the file to something reasonable
                        if (File.Exists(path))
                        {
                            path = GenerateLocalPath(m_path, item.Downloadable);

                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }

                            File.Move(item.Downloader.LocalFile, path);
                        }


                        var result = new DownloadFile(item.Downloadable.DownloadKey, path, item.Downloadable.DeliverableMd5);

                        item.TaskCompletionSource.TrySetResult(result);
                        break;

                    // Any other state on a downloader that reports completion faults the task.
                    default:
                        var stateError = new InvalidOperationException("Download reported as complete, but is in " +
                                                               String.Format("incomplete state {0}.", item.Downloader.State));
                        item.TaskCompletionSource.TrySetException(stateError);
                        break;
                }
            }

            lock (m_locker)
            {
                // Starts the oldest pending items until MaxDownloads are running.
                while (m_running.Count < MaxDownloads && m_pending.Any())
                {
                    var item = m_pending.First();
                    m_pending.RemoveAt(0);
                    m_running.Add(item);

                    Logger.Info("Beginning download for {0}", item.Downloader);
                    item.Downloader.Start();
                }

                if (QueueMode == DownloadQueueMode.Background)
                {
                    m_averageRateBuffer.AddSample(m_running.Sum(item => item.Rate));
                }
            }

            // Iterates over a snapshot, so removing providers inside the loop is allowed.
            foreach (var lookup in m_progresses.ToList())
            {
                var provider = lookup.Key;
                var items = (lookup.Value ?? Enumerable.Empty<IDownloadQueueItem>()).ToArray();

                provider.Update(items);

                if (!items.All(x => x.IsComplete()) && !items.Any(x => x.Downloader.State == DownloaderState.Failed))
                {
                    continue;
                }

                if (!m_progresses.TryRemove(provider))
                {
                    Logger.Warn("Unable to remove progress. This should never happen.");
                }
            }
        }

        /// <summary>
        /// The layout is basePath, then UpdateType, then the update key, then the directory of the
        /// URI path, then the cache file name. For a URI path /a/b/file.img?v=2 on Windows, the
        /// file is named file.img_v=2 in the a\b folder under that prefix. When there is no
        /// deliverable URI, the ManifestUrl is used instead.
        /// </summary>
        internal static string GenerateLocalPath(string basePath, IDownloadable download)
        {
            if (String.IsNullOrWhiteSpace(basePath))
            {
                throw new ArgumentException("Base path can not be empty.");
            }

            var key = download.AssociatedUpdateKey;

            if (String.IsNullOrWhiteSpace(key.Id))
            {
                throw new ArgumentException("UpdateKey on IDownloadable is invalid.");
            }

            var path = download.GetDeliverableUri() ?? download.ManifestUrl;

            if (path == null)
            {
                throw new ArgumentException("No valid url found on downloadable");
            }

            var firstPart = PathUtil.SafeCombine(basePath, key.UpdateType.ToString(), key.ToString());
            var secondPart = PathUtil.SafeCombine(firstPart, Path.GetDirectoryName(path.LocalPath));

            var fileName = CreateCacheFileName(path);

            return PathUtil.SafeCombine(secondPart, fileName);
        }

        /// <summary>
        /// Stores the average rate through the configuration service; an exception from the service
        /// reaches the download that triggered it.
        /// </summary>
        private async Task SetHistoricalDownloadSpeedAsync(double rate)
        {
            var settings = new ConfigurationSettingsRequest()
            {
                HistoricalDownloadSpeed = rate
            };

            await m_configurationService.SetConfigurationSettingsAsync(settings);
        }

        /// <summary>
        /// Deletes files older than CacheExpirationDuration by both write time and creation time,
        /// then removes old empty folders. The token is checked before each file, so cancellation
        /// stops it with OperationCanceledException partway through.
        /// </summary>
        private Task CleanupOldDownloadsAsync(CancellationToken token)
        {
            return Task.Run(() =>
            {
                if (!Directory.Exists(m_path))
                {
                    return;
                }

                var directory = new DirectoryInfo(m_path);

                // Uses the Date Modified field of the file to check how old it is. Preferred solution to bug request titled:
                // "Do not manipulate file dates when doing a check for available updates".
                // If updates are not available within 30 days, we assume the product to be inactive and clean this up.
                foreach (var file in directory.GetFiles("*", SearchOption.AllDirectories))
                {
                    token.ThrowIfCancellationRequested();

                    if ((DateTime.Now - file.LastWriteTime).TotalDays > DownloadQueue.CacheExpirationDuration &&
                        (DateTime.Now - file.CreationTime).TotalDays > DownloadQueue.CacheExpirationDuration)
                    {
                        file.Delete();
                        Logger.Debug(string.Format("Deleted old file at {0}", file.FullName));
                    }
                }

                CleanupOldEmptyDirectories(directory, token);
            }, token);
        }

        /// <summary>
        /// Depth-first, so child folders are cleaned before their parent is tested. A folder is
        /// deleted only when it is empty and its creation time is older than the limit.
        /// </summary>
        private void CleanupOldEmptyDirectories(DirectoryInfo directory, CancellationToken token)
        {
            foreach (var nested in directory.GetDirectories())
            {
                CleanupOldEmptyDirectories(nested, token);
                token.ThrowIfCancellationRequested();

                if ((DateTime.Now - nested.CreationTime).TotalDays > DownloadQueue.CacheExpirationDuration &&
                    nested.EnumerateFileSystemInfos().Any() == false)
                {
                    nested.Delete();
                    Logger.Debug(string.Format("Deleted old folder at {0}", nested.FullName));
                }
            }
        }

        /// <summary>
        /// A null or relative URI gets a random GUID name, so it never matches an earlier download.
        /// Otherwise one query parameter is removed, the rest of the query is kept, and characters
        /// that are invalid in file names become '_'.
        /// </summary>
        private static string CreateCacheFileName(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri)
            {
                return Guid.NewGuid().ToString();
            }

            var builder = new UriBuilder(uri);

            UriExtensions.RemoveQueryParameter(builder, "garmindlm");

            var fileName = Path.GetFileName(builder.Uri.LocalPath) + builder.Query;

            foreach (var character in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(character, '_');
            }

            return fileName;
        }

        /// <summary>
        /// Produces basePath/Temp/update id/new GUID/_name__.part. The GUID keeps concurrent
        /// attempts and retries apart, and Start removes the whole Temp tree.
        /// </summary>
        private static string GenerateTempPath(string basePath, IDownloadable download)
        {
            var tempPath = PathUtil.SafeCombine(PathUtil.SafeCombine(basePath, "Temp", download.AssociatedUpdateKey.Id), Guid.NewGuid().ToString());
            var fileName = CreateCacheFileName(download.GetDeliverableUri());

            return PathUtil.SafeCombine(tempPath, string.Format("_{0}__.part", fileName));
        }

        /// <summary>
        /// Swallows both cancellation and failure of the cleanup. Only the continuation from Start
        /// logs them; VerifyAsync waits silently.
        /// </summary>
        private async Task WhenCleanupCompletesAsync(bool shouldLog)
        {
            if (m_cleanupTask == null)
            {
                return;
            }

            try
            {
                await m_cleanupTask;
            }
            catch (OperationCanceledException)
            {
                if (shouldLog)
                {
                    Logger.Debug("Cleanup task cancelled.");
                }
            }
            catch (Exception ex)
            {
                if (shouldLog)
                {
                    Logger.Warn("Cleanup task failed.", ex);
                }
            }
        }

        /// <summary>
        /// Treats downloadables as equal when their DownloadKey strings are equal, which is how
        /// manifest groups are keyed.
        /// </summary>
        class DownloadableComparer : IEqualityComparer<IDownloadable>
        {
            public bool Equals(IDownloadable x, IDownloadable y)
            {
                return x.DownloadKey == y.DownloadKey;
            }

            public int GetHashCode(IDownloadable obj)
            {
                return obj.DownloadKey.GetHashCode();
            }
        }
    }
}
