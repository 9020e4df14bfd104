/*
 * Downloads one resource into LocalFile on a worker task, trying the main location first and then
 * each mirror in order. Start makes a new cancellation source and runs Run with its token, Pause
 * only cancels that source, and WaitForConclusion blocks until the task ends. Run sets State and
 * fills Errors, Fetch streams the bytes and keeps Transferred current, and Verify checks the
 * finished file's MD5 when asked. Without overwrite, a partial file left by a pause or a failed
 * location is continued with a range request on the next fetch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Cartography.MyDownloader.Core
{
    public enum DownloaderState
    {
        NeedToPrepare,
        Working,
        Paused,
        Completed,
        Failed,
        Canceled,
        /// <summary>
        /// An alias with the same underlying value as Canceled, so the two spellings compare equal.
        /// </summary>
        Cancelled = Canceled,
        VerificationFailedResumeAtBeginning
    }

    /// <summary>
    /// Where a file is downloaded from.
    /// </summary>
    public sealed class ResourceLocation
    {
        public string URL { get; set; }

        public static ResourceLocation FromURL(string url) => new ResourceLocation { URL = url };

        public override string ToString() => URL;
    }

    /// <summary>
    /// The downloaded bytes do not have the MD5 they were expected to have.
    /// </summary>
    public class InvalidMD5Exception : Exception
    {
        public InvalidMD5Exception(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Downloads one resource into a local file on a worker thread, trying the mirrors in turn
    /// when a location fails. A partly written file is resumed unless the file is to be
    /// overwritten; with an MD5 check the finished file must match the given MD5, or the download
    /// fails with InvalidMD5Exception and the file is removed.
    /// </summary>
    public class Downloader
    {
        /// <summary>
        /// The main location followed by the mirrors; Run tries them in this order, and each later
        /// one resumes from whatever bytes the earlier attempts left.
        /// </summary>
        private readonly ResourceLocation[] _locations;
        private readonly bool _doMd5Check;
        private readonly string _md5;
        private readonly bool _overwriteFile;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private CancellationTokenSource _cancellation;
        private Task _task = Task.CompletedTask;
        /// <summary>
        /// The file length this fetch started from, so Rate counts only the bytes received in this
        /// run and not bytes resumed from disk.
        /// </summary>
        private long _startBytes;

        public Downloader(ResourceLocation rl, ResourceLocation[] mirrors, string localFile, int segmentCount, bool doMd5Check, string md5Override, bool overwriteFile)
        {
            ResourceLocation = rl ?? throw new ArgumentNullException(nameof(rl));
            // A null mirror list leaves a single entry; with two mirrors there are three
            // locations, the main one first.
            _locations = new[] { rl }.Concat(mirrors ?? Array.Empty<ResourceLocation>()).ToArray();
            LocalFile = localFile;
            _doMd5Check = doMd5Check;
            _md5 = md5Override;
            _overwriteFile = overwriteFile;
        }

        public ResourceLocation ResourceLocation { get; }

        public DownloaderState State { get; private set; } = DownloaderState.NeedToPrepare;

        public List<Exception> Errors { get; } = new List<Exception>();

        public string LocalFile { get; }

        /// <summary>
        /// Bytes received by this run, in bytes per second.
        /// </summary>
        public double Rate
        {
            get
            {
                var seconds = _stopwatch.Elapsed.TotalSeconds;
                // For example, resuming at 1,000,000 bytes and reaching 3,000,000 after 4 seconds
                // gives 500,000 bytes per second. The stopwatch stops once a fetch finishes, so
                // after a successful download the rate stays fixed.
                return seconds > 0 ? (Transferred - _startBytes) / seconds : 0;
            }
        }

        /// <summary>
        /// Bytes in the local file so far.
        /// </summary>
        public long Transferred { get; private set; }

        public bool IsWorking() => State == DownloaderState.Working;

        public bool IsComplete() => State == DownloaderState.Completed;

        public void Start()
        {
            // Calling Start while a run is in progress does nothing; from Paused, Failed or
            // Completed it begins a new run.
            if (IsWorking())
            {
                return;
            }

            // A cancelled source cannot be reset, so each run gets a new one for Pause to cancel.
            _cancellation = new CancellationTokenSource();
            State = DownloaderState.Working;
            // The token is taken before the task starts, so the run watches only its own source.
            var token = _cancellation.Token;
            _task = Task.Run(() => Run(token));
        }

        public void Pause()
        {
            // This only requests cancellation; State becomes Paused once Run notices it. Before
            // the first Start there is no source and nothing happens.
            _cancellation?.Cancel();
        }

        public void WaitForConclusion()
        {
            try
            {
                // _task starts as a completed task, so waiting before any Start returns at once;
                // any exception that escapes Run comes out as an AggregateException and is
                // swallowed, so callers read State and Errors instead.
                _task.Wait();
            }
            catch (AggregateException)
            {
            }
        }

        public override string ToString() => $"{ResourceLocation} -> {LocalFile}";

        private void Run(CancellationToken token)
        {
            // Errors holds only the failures of the latest run.
            Errors.Clear();
            // GetFullPath turns a relative name into a path that has a real directory part for
            // CreateDirectory.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LocalFile)));
            if (_overwriteFile && File.Exists(LocalFile))
            {
                // Deleting first means Fetch finds no bytes on disk and asks for the whole file
                // instead of resuming.
                File.Delete(LocalFile);
            }

            _stopwatch.Restart();
            foreach (var location in _locations)
            {
                try
                {
                    Fetch(location, token);
                    _stopwatch.Stop();
                    // Verify runs only after a complete fetch, and State becomes Completed only if
                    // it does not throw.
                    Verify();
                    State = DownloaderState.Completed;
                    return;
                }
                catch (OperationCanceledException)
                {
                    // Raised by the cancellation check in Fetch's read loop; the partial file
                    // stays on disk for the next Start.
                    State = DownloaderState.Paused;
                    return;
                }
                catch (Exception ex) when (token.IsCancellationRequested)
                {
                    // When the token aborts the request, the call that was waiting fails with its
                    // own exception rather than a cancellation one; it is still treated as a
                    // pause, and the next mirror is not tried.
                    Errors.Add(ex);
                    State = DownloaderState.Paused;
                    return;
                }
                catch (Exception ex)
                {
                    Errors.Add(ex);
                    if (ex is InvalidMD5Exception)
                    {
                        // An MD5 mismatch ends the loop without trying the mirrors, and Verify has
                        // already deleted the file. Any other error moves on to the next location.
                        break;
                    }
                }
            }

            // Reached when every location failed or an MD5 check stopped the loop.
            State = DownloaderState.Failed;
        }

        private void Fetch(ResourceLocation location, CancellationToken token)
        {
            var existing = File.Exists(LocalFile) ? new FileInfo(LocalFile).Length : 0;
            var request = (HttpWebRequest)WebRequest.Create(location.URL);
            if (existing > 0)
            {
                // Asks for the bytes from the current file length to the end of the resource.
                request.AddRange(existing);
            }

            // Aborting the request on cancellation unblocks GetResponse or a pending Read;
            // disposing the registration removes the callback when the fetch ends.
            using (token.Register(request.Abort))
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                // A server that ignores the range sends the whole file again.
                var append = existing > 0 && response.StatusCode == HttpStatusCode.PartialContent;
                // With 5,000 bytes on disk and a 206 reply, writing appends and Transferred starts
                // at 5,000; with a 200 reply the file is truncated and Transferred starts at 0.
                Transferred = _startBytes = append ? existing : 0;
                using (var input = response.GetResponseStream())
                using (var output = new FileStream(LocalFile, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    var buffer = new byte[81920];
                    int read;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Checked after each read and before writing, so the chunk read last is
                        // dropped and the file holds only whole writes.
                        token.ThrowIfCancellationRequested();
                        output.Write(buffer, 0, read);
                        Transferred += read;
                    }
                }
            }
        }

        private void Verify()
        {
            if (!_doMd5Check)
            {
                return;
            }

            string actual;
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(LocalFile))
            {
                // Gives the hash as upper-case hex pairs with the dashes removed.
                actual = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty);
            }

            // Compared ignoring case, so an expected value in lower-case hex still matches.
            if (!string.Equals(actual, _md5, StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(LocalFile);
                // Resetting Transferred along with deleting the file makes the next run start from
                // zero bytes.
                Transferred = 0;
                throw new InvalidMD5Exception($"{actual} does not match {_md5}");
            }
        }
    }
}
