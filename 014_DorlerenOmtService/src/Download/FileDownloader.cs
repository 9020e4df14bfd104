/*
 * Downloads deliverables, and the files listed by manifests, into a cache folder per update, and
 * on start deletes stale cache files. DownloadAsync sends every item through an ActionBlock whose
 * parallelism comes from MaxDownloads. Direct items go in as (item, null) and manifest files as
 * (parent, file); results are collected in a bag or in a lookup keyed by the parent. While an item
 * waits it sits in m_pendingDownloads, and while it runs it sits in m_runningDownloads;
 * IsDownloading and GetCompletedDownloadBytes read those maps. Start must be called before the
 * old-file cleanup runs.
 */
using Autofac;
using Dorleren.Omt.Service.Download.Util;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Shared.Net;
using Dorleren.Omt.Util.IO;
using Dorleren.Omt.Util.Progress;
using Networking;
using Networking.DownloadManager;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using Utilities;
using Utilities.Progress;

namespace Dorleren.Omt.Service.Download
{
  public class FileDownloader : IFileDownloader, IStartable
  {
    /// <summary>
    /// Age limit in days, used for both files and folders during cleanup.
    /// </summary>
    private const int CacheExpirationDuration = 30;
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    internal static string GenerateLocalPath(string basePath, IDownloadable download)
    {
      if (string.IsNullOrWhiteSpace(basePath))
        throw new ArgumentException("Base path can not be empty.");

      var updateKey = download.AssociatedUpdateKey;

      if (string.IsNullOrWhiteSpace(updateKey.Id))
        throw new ArgumentException("UpdateKey on IDownloadable is invalid.");

      // Prefers the host-based deliverable address and falls back to the manifest URL.
      var remoteDeliveryUri = download.GetDeliverableUri() ?? download.ManifestUrl;

      if (remoteDeliveryUri == null)
        throw new ArgumentException("No valid url found on downloadable");

      var localFolderPath = PathUtil.SafeCombine(
        PathUtil.SafeCombine(basePath, updateKey.UpdateType.ToString(), updateKey.ToString()),
        Path.GetDirectoryName(remoteDeliveryUri.LocalPath));

      var fileName = CreateCacheFileName(remoteDeliveryUri);
      var destinationPath = PathUtil.SafeCombine(localFolderPath, fileName);

      return destinationPath;
    }

    private static string CreateCacheFileName(Uri uri)
    {
      // A null or relative address gets a new GUID name on every call, so a later call for the
      // same item gives a different path.
      if (uri == null || !uri.IsAbsoluteUri)
      {
        //URL not valid
        return Guid.NewGuid().ToString();
      }

      //Strip garmindlm querystring from URL for caching purposes
      var trimmedUri = new UriBuilder(uri);
      trimmedUri.RemoveQueryParameter("garmindlm");

      // UriBuilder.Query keeps its leading '?', and the loop below turns it into '_'. The query
      // stays part of the name, so the same file with different query values is cached separately.
      var fileName = Path.GetFileName(trimmedUri.Uri.LocalPath) + trimmedUri.Query;

      //Remove special chars from file name
      foreach (var c in Path.GetInvalidFileNameChars())
      {
        fileName = fileName.Replace(c, '_');
      }

      return fileName;
    }

    /// <summary>
    /// Key is DownloadKey, and the value is the provider that progress is reported to. Entries are
    /// added when an item is queued and removed when a worker picks it up or when DownloadAsync
    /// ends.
    /// </summary>
    private readonly ConcurrentDictionary<string, MutableProgressProvider> m_pendingDownloads = new ConcurrentDictionary<string, MutableProgressProvider>();
    /// <summary>
    /// Holds items that are running now. GetCompletedDownloadBytes reads only from here, so a
    /// finished item reports 0.
    /// </summary>
    private readonly ConcurrentDictionary<string, MutableProgressProvider> m_runningDownloads = new ConcurrentDictionary<string, MutableProgressProvider>();

    private string m_path;
    private Task m_cleanupTask;
    private readonly CancellationTokenSource m_cleanupTaskCanceller;

    private readonly System.Func<long, IProgress<ITransferProgress>, CancellationToken, MutableProgressProvider> m_providerFactory;
    private readonly System.Net.Http.HttpClient m_httpClient;
    private readonly Networking.DownloadManager.IDownloadManager m_downloadManager;

    public FileDownloader(System.Net.Http.HttpClient httpClient, Networking.DownloadManager.IDownloadManager downloadManager, System.Func<long, IProgress<ITransferProgress>, CancellationToken, MutableProgressProvider> providerFactory)
    {
      m_httpClient = httpClient ?? throw new System.ArgumentNullException(nameof(httpClient));
      m_providerFactory = providerFactory ?? throw new System.ArgumentNullException(nameof(providerFactory));
      m_downloadManager = downloadManager ?? throw new System.ArgumentNullException(nameof(downloadManager));

      // Default cache root, which DownloadPath can replace.
      m_path = Path.Combine(NonVol.GetProgramDataPath(), "Downloads");
      DownloadPriority = DownloadPriority.Low;

      m_cleanupTaskCanceller = new CancellationTokenSource();
    }

    public void Start()
    {
      // The continuation awaits the cleanup task so that a failure or cancellation is logged and
      // not left unobserved.
      m_cleanupTask = CleanupOldDownloadsAsync(m_cleanupTaskCanceller.Token);
      m_cleanupTask.ContinueWith((task) => WhenCleanupCompletesAsync(true));
    }

    public virtual int MaxDownloads
    {
      get
      {
        // Any priority other than High or Low throws, including during DownloadAsync, which reads
        // this value for the block options.
        switch (DownloadPriority)
        {
          case DownloadPriority.High:
            return 5;

          case DownloadPriority.Low:
            return 1;

          default:
            throw new IndexOutOfRangeException();
        }
      }
    }

    public DownloadPriority DownloadPriority { get; set; }

    public string DownloadPath
    {
      get { return this.m_path; }
      set
      {
        if (string.IsNullOrWhiteSpace(value)) {
            throw new ArgumentNullException(nameof(DownloadPath));
        }

        this.m_path = value;
      }
    }

    /// <summary>
    /// True while any item is queued or running, across all concurrent DownloadAsync calls.
    /// </summary>
    public bool IsDownloading => (m_pendingDownloads.Count > 0) || (m_runningDownloads.Count > 0);

    public async Task<IDownloadFile> DownloadDeliverableAsync(IDownloadable downloadable, System.Threading.CancellationToken token, System.IProgress<Dorleren.Omt.Util.Progress.ITransferProgress> progress, bool validate = true) {
        if (downloadable == null) {
            throw new ArgumentNullException(nameof(downloadable));
        }

        var response = await this.DownloadAsync(new[] { downloadable }, token, progress, validate);
        // Returns null when there is no deliverable. SingleOrDefault throws if the item was a
        // manifest that produced more than one deliverable entry.
        return response?.Deliverables?.SingleOrDefault();
    }

      public async Task<IList<IDownloadFile>> DownloadDeliverablesAsync(IEnumerable<IDownloadable> downloadables, System.Threading.CancellationToken token, System.IProgress<Dorleren.Omt.Util.Progress.ITransferProgress> progress, bool validate = true) {
          var response = await DownloadAsync(downloadables, token, progress, validate);
          return response?.Deliverables?.ToList();
      }

    public async Task<FileDownloaderResponse> DownloadAsync(
      IEnumerable<IDownloadable> downloads,
      CancellationToken token,
      IProgress<ITransferProgress> progress,
      bool validate = true)
    {
      // A null sequence is treated as empty, and the block then completes at once.
      var downloadList = downloads?.ToList() ?? new List<IDownloadable>();
      Logger.Info($"Downloading {downloadList.Count}");

      // Items with no Size count as 0 bytes toward the overall progress total.
      var totalDownloadBytes = downloadList.Sum(download => download.Size ?? 0);
      var provider = m_providerFactory(totalDownloadBytes, progress, token);
      var deliverableResults = new ConcurrentBag<IDownloadFile>();
      var manifestResults = new ConcurrentLookup<IDownloadable, IDownloadFile>(new DownloadableComparer());

      // download2 is null for a direct item. Otherwise it is a manifest entry, and download is the
      // manifest that owns it.
      var downloadBlock = new ActionBlock<(IDownloadable download, IDownloadable download2)>(async (i) =>
      {
        // Moves the item from pending to running, using its parent's key for manifest entries.
        // Only the first entry of a manifest finds the pending entry, so later ones fall back to
        // the shared provider.
        m_pendingDownloads.TryRemove(i.download.DownloadKey, out var itemProvider);
        itemProvider = itemProvider ?? provider;
        m_runningDownloads.TryAdd(i.download.DownloadKey, itemProvider);

        try
        {
          if (i.download2 == null) {
            var result = await DownloadAsync(i.download, itemProvider, token);
            deliverableResults.Add(result);
          }
          else
          {
            var result = await DownloadAsync(i.download2, itemProvider, token);
            manifestResults.Add(i.download, result);
          }

        }
        catch (Exception e)
        {
          // Wrapped so that the outer catch can tell worker failures apart from other errors, and
          // then rethrow the inner exception.
          throw new DownloadException(e);
        }
        finally
        {
          // Runs on success and on failure, so IsDownloading drops back to false.
          m_runningDownloads.TryRemove(i.download.DownloadKey, out var _);
        }
      }, new ExecutionDataflowBlockOptions
      {
        MaxDegreeOfParallelism = MaxDownloads,
        CancellationToken = token
      });

      var stopwatch = Stopwatch.StartNew();
      try
      {
      foreach (var download in downloadList)
      {
        m_pendingDownloads.TryAdd(download.DownloadKey, provider);
        if (download.DeliverablePathAndQuery != null)
        {
          // An item with a deliverable path is downloaded directly, even if it also has a
          // manifest.
          downloadBlock.Post((download, null));
          continue;
        }

        if (download.ManifestUrl != null)
        {
          // The manifest is fetched inline, so its files are posted only after this await, and a
          // failure here ends the loop; the finally below still completes the block.
          var manifestDownloads = await m_httpClient.DownloadManifestAsync(download.ManifestUrl, download.AssociatedUpdateKey, download.DownloadHosts);

          foreach (var manifestDownload in manifestDownloads)
          {
            downloadBlock.Post((download, manifestDownload));
          }

          continue;
        }

        // Items with neither a path nor a manifest are still posted. GetRemoteUrl then builds no
        // address for them, and the download attempt fails.
        downloadBlock.Post((download, null));
      }

        downloadBlock.Complete();
        // Awaiting a faulted block rethrows its first inner exception, which is the
        // DownloadException from a worker.
        await downloadBlock.Completion;
      }
      catch (DownloadException e)
      {
        Logger.Error(e, "FileDownloader - Failed to download file");
        throw e.Exception;
      }
      finally
      {
        // Calling Complete again is harmless. It ensures that an exception thrown in the posting
        // loop still lets the block finish.
        downloadBlock.Complete();
        // Observes and logs the block's fault, so it is not left unobserved when the try above
        // exits early.
        downloadBlock.Completion.ContinueWith(
          t => Logger.Debug(t.Exception, "FileDownloader - Download block ended with an error."),
          TaskContinuationOptions.OnlyOnFaulted);

        // Clear the pending entries whether or not the downloads succeeded.
        foreach (var download in downloadList)
        {
          m_pendingDownloads.TryRemove(download.DownloadKey, out var _);
        }
      }

      // We need more than a minute of data to know how fast downloads are.
      if (DownloadPriority == DownloadPriority.Low && stopwatch.Elapsed.TotalSeconds > 60)
      {
        await SetHistoricalDownloadSpeedAsync(provider.GetRate());
      }

      // Each manifest becomes one group that holds all of its downloaded files.
      var manifests = manifestResults.Select(x => new FileDownloaderResponse.ManifestGroup(x.Key, x.Value));
      return new FileDownloaderResponse(deliverableResults, manifests);
    }

    /// <summary>
    /// Gets the number of bytes that were successfully downloaded.
    /// </summary>
    public long GetCompletedDownloads(IEnumerable<IDownloadable> downloads)
    {
      // Counts the declared Size of every item whose cache file already exists. Items with no Size
      // add 0, and GenerateLocalPath throws for invalid items.
      return downloads.Where(i => File.Exists(GenerateLocalPath(m_path, i)))
        .Sum(i => i.Size ?? 0);
    }

    /// <summary>
    /// Gets the number of bytes that were successfully downloaded for a single download.
    /// </summary>
    public long GetCompletedDownloadBytes(string downloadableKey)
    {
      m_runningDownloads.TryGetValue(downloadableKey, out var progressProvider);

      // Returns 0 when the key is not running.
      return progressProvider?.LastCompletedProgress ?? 0;
    }

    public long GetAllCompletedDownloadBytes(IList<string> downloadableKeys)
    {
      return downloadableKeys.Sum(GetCompletedDownloadBytes);
    }

    /// <summary>
    /// Start the task and make sure it completes without an Exception
    /// at most <paramref name="maxTries"/> times. Each time the function
    /// is run it has to start the task itself.
    /// </summary>
    private static async Task RetryOnFault(Func<Task> function, int maxTries)
    {
      // i counts attempts. With maxTries 3 the call runs up to three times, and the third failure
      // is rethrown. With maxTries 0 or 1 the first failure is rethrown, but one attempt always
      // happens.
      var i = 1;
      while (true)
      {
        try
        {
          await function();
          break;
        }
        catch (OperationCanceledException e)
        {
          // Cancellation is never retried.
          Logger.Error(e, "RetryOnFault task was canceled.");
          throw;
        }
        catch (Exception e)
        {
          Logger.Error(e, $"RetryOnFault failed {i} times out of {maxTries}.");
          if (i >= maxTries)
          {
            throw;
          }
        }

        i++;
      }
    }

    /// <summary>
    /// Groups manifest results by DownloadKey, not by object identity.
    /// </summary>
    private class DownloadableComparer : IEqualityComparer<IDownloadable>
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

    private class DownloadException : Exception
    {
      public DownloadException(Exception exception)
      {
        Exception = exception;
      }

      public Exception Exception { get; }
    }

    private async Task<IDownloadFile> DownloadAsync(
      IDownloadable downloadable,
      MutableProgressProvider progressProvider,
      CancellationToken token)
    {
      if (downloadable == null) throw new ArgumentNullException(nameof(downloadable));

      // Each item's destination comes from GenerateLocalPath, which is also what
      // GetCompletedDownloads checks later.
      var destinationPath = GenerateLocalPath(m_path, downloadable);

      var downloadContext = new DownloadProgressContext(downloadable.Size);
      var progress = new Utilities.Progress.Progress(new ProgressContext[] { downloadContext });
      // Updates MutableProgressProvider on a fixed interval
      var progressTimer = new Timer(_ =>
      {
        progressProvider.Update(downloadable.DownloadKey, progress.GetProgressReport(0.1)[downloadContext].CurrentBytes);
      }, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));

      try
      {
        // One try per host in the list for the current priority, so a failure moves on to the next
        // host.
        var numDownloadAttempts =
          DownloadPriority == DownloadPriority.Low
            ? downloadable.DownloadHosts.BackgroundHosts.Count
            : downloadable.DownloadHosts.ForegroundHosts.Count;

        var attempt = 0;
        await RetryOnFault(async () =>
        {
          // attempt++ makes try 0 use host 0, try 1 use host 1, and so on. A fresh Downloadable is
          // built each time because the address changes between tries.
          var publicDownloadable = new Networking.DownloadManager.Downloadable(GetRemoteUrl(downloadable, attempt++), downloadable.Size, 
            downloadable.DeliverableMd5, destinationPath, progress.GetProgressReporter(downloadable.Size, downloadContext));
          await m_downloadManager.DownloadFileAsync(publicDownloadable, token);
        }, numDownloadAttempts);
      }
      catch (Exception e)
      {
        // If download was unsuccessful, delete the file so we don't try to validate it later.
        try
        {
          // CancellationToken.None lets the partial file be deleted even after the caller's token
          // has been cancelled.
          using (await FileLocker.WriterLockAsync(destinationPath, CancellationToken.None))
          {
            if (File.Exists(destinationPath))
            {
              File.Delete(destinationPath);
            }
          }
        }
        catch (Exception ex)
        {
          // A failed delete is only logged, so the original download exception is still the one
          // thrown.
          Logger.Debug(ex, "Unable to delete file after ending the download.");
        }

        throw;
      }
      finally
      {
        progressTimer?.Dispose();
      }

      // The result carries the expected MD5 together with the path, so it can be checked later.
      return new DownloadFile(downloadable.DownloadKey, destinationPath, downloadable.DeliverableMd5);
    }

    private Uri GetRemoteUrl(IDownloadable download, int retries)
    {
      var downloadHosts = download.DownloadHosts ?? throw new ArgumentException("QueueItem is invalid. DownloadHosts can not be null.");

      var hosts = DownloadPriority == DownloadPriority.Low
        ? downloadHosts.BackgroundHosts
        : downloadHosts.ForegroundHosts;

      // Take first host or the specified retry
      var hostUri = hosts.Count <= retries ? null : hosts[retries];

      if (hostUri == null)
      {
          return null;
      }

      // Resolves the relative deliverable path and query against the host URI.
      if (Uri.TryCreate(hostUri, download.DeliverablePathAndQuery, out var fullUri))
      {
        return new Uri(URLToken.TokenizeUrl(fullUri.ToString()));
      }

      Logger.Error($"Error creating URL from parts {hostUri}, {download.DeliverablePathAndQuery}.");

      return null;
    }

    /// <summary>
    /// Store the file download speed to the user settings.
    /// </summary>
    private async Task SetHistoricalDownloadSpeedAsync(double rate)
    {
      // Runs synchronously even though it is marked async. It loads the settings, overwrites the
      // estimated speed and saves.
      var settings = NetworkingSettings.Get();
      settings.EstimatedDownloadSpeed = rate;
      settings.Save();
    }

    /// <summary>
    /// Delete files in the download path that were written and created
    /// more than 30 days ago, then remove old empty directories.
    /// </summary>
    private Task CleanupOldDownloadsAsync(CancellationToken token)
    {
      return Task.Run(() =>
      {
        if (!Directory.Exists(m_path)) {
            return;
        }

        var directoryInfo = new DirectoryInfo(m_path);
        var files = directoryInfo.GetFiles("*", SearchOption.AllDirectories);
        foreach (var fileInfo in files)
        {
          token.ThrowIfCancellationRequested();

          // Both times must be older than 30 days. A file created 40 days ago but written 5 days
          // ago is kept.
          if ((DateTime.Now - fileInfo.LastWriteTime).TotalDays > CacheExpirationDuration
              && (DateTime.Now - fileInfo.CreationTime).TotalDays > CacheExpirationDuration)
          {
              fileInfo.Delete();
              Logger.Debug($"Deleted old file at {fileInfo.FullName}");
          }
        }

        // Runs after the file pass, so folders emptied by that pass can be removed in the same
        // run.
        CleanupOldEmptyDirectories(directoryInfo, token);
      }, token);
    }

    /// <summary>
    /// Depth-first: children are handled before their parent is checked, so a chain of empty
    /// folders is removed in one pass. The root folder itself is never deleted.
    /// </summary>
    private static void CleanupOldEmptyDirectories(DirectoryInfo directory, CancellationToken token)
    {
      var subDirectories = directory.GetDirectories();
      foreach (var subDirectory in subDirectories)
      {
        CleanupOldEmptyDirectories(subDirectory, token);

        token.ThrowIfCancellationRequested();

        // A folder is deleted only when it is older than 30 days and holds no files or folders.
        if ((DateTime.Now - subDirectory.CreationTime).TotalDays > CacheExpirationDuration
            && !subDirectory.EnumerateFileSystemInfos().Any())
        {
          subDirectory.Delete();
          Logger.Debug($"Deleted old folder at {subDirectory.FullName}");
        }
      }
    }

    /// <summary>
    /// shouldLog only controls whether the outcome is logged. Exceptions are swallowed either way.
    /// </summary>
    private async Task WhenCleanupCompletesAsync(bool shouldLog)
    {
      if (m_cleanupTask == null) {
        return;
      }

      try
      {
        await m_cleanupTask;
      }
      catch (OperationCanceledException)
      {
        if(shouldLog) Logger.Debug("Cleanup task cancelled.");
      }
      catch (Exception e)
      {
        if (shouldLog) Logger.Warn(e, "Cleanup task failed.");
      }
    }
  }
}
