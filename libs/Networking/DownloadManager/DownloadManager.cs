/*
 * Streams a Downloadable to a .part file beside its LocalPath, sending a Range header to continue
 * a part left by an earlier try, then checks the size and MD5 and renames the part. A cancelled or
 * failed copy leaves the part in place for the next call to resume, while a failed check deletes
 * it so the next call starts over.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Utilities;

namespace Networking.DownloadManager
{
    /// <summary>
    /// Downloads the files that the services name to the computer.
    /// </summary>
    public interface IDownloadManager
    {
        Task DownloadFileAsync(Downloadable downloadable, CancellationToken token);
    }

    /// <summary>
    /// Downloads into LocalPath + ".part", resuming a part left by an earlier try, then checks the
    /// size and MD5 before the file takes its name; an error status throws
    /// HttpRequestException, a file that does not match throws InvalidDataException.
    /// </summary>
    public class DownloadManager : IDownloadManager
    {
        private readonly HttpClient _httpClient;

        public DownloadManager(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task DownloadFileAsync(Downloadable downloadable, CancellationToken token)
        {
            var partPath = downloadable.LocalPath + ".part";
            // GetFullPath runs first so that a bare file name still yields a directory.
            // GetDirectoryName alone would give an empty string, which CreateDirectory rejects.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(downloadable.LocalPath)));

            var existing = File.Exists(partPath) ? new FileInfo(partPath).Length : 0;
            // A part at or past the expected size is not resumed. With Size 1000 and a 1000-byte
            // part, existing becomes 0 and the whole file is fetched again. With Size 0, a part of
            // any length is resumed.
            if (downloadable.Size > 0 && existing >= downloadable.Size)
            {
                existing = 0;
            }

            var request = new HttpRequestMessage(HttpMethod.Get, downloadable.Url);
            if (existing > 0)
            {
                request.Headers.Range = new RangeHeaderValue(existing, null);
            }

            using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                // A server may ignore Range and answer 200 with the whole file. Then resumed is
                // false, and FileMode.Create truncates the part instead of appending a second
                // copy.
                var resumed = existing > 0 && response.StatusCode == System.Net.HttpStatusCode.PartialContent;
                downloadable.Progress?.SetExistingBytes(resumed ? existing : 0);

                using (var source = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var target = new FileStream(partPath, resumed ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    if (downloadable.Progress != null)
                    {
                        await source.CopyToAsync(target, token, downloadable.Progress).ConfigureAwait(false);
                    }
                    else
                    {
                        // 81920 is the default buffer size of Stream.CopyToAsync, and this
                        // overload is needed only to pass the token.
                        await source.CopyToAsync(target, 81920, token).ConfigureAwait(false);
                    }
                }
            }

            Verify(downloadable, partPath);
            // File.Move fails when the target exists, so an older file is deleted first.
            if (File.Exists(downloadable.LocalPath))
            {
                File.Delete(downloadable.LocalPath);
            }

            File.Move(partPath, downloadable.LocalPath);
        }

        private static void Verify(Downloadable downloadable, string path)
        {
            var length = new FileInfo(path).Length;
            if (downloadable.Size > 0 && length != downloadable.Size)
            {
                File.Delete(path);
                throw new InvalidDataException($"{downloadable.Url} gave {length} bytes, {downloadable.Size} expected.");
            }

            if (string.IsNullOrEmpty(downloadable.Md5))
            {
                return;
            }

            string md5;
            using (var hash = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                // BitConverter writes uppercase pairs such as "AB-CD". Dropping the dashes leaves
                // 32 hex digits, which are compared ignoring case.
                md5 = BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", string.Empty);
            }

            if (!string.Equals(md5, downloadable.Md5, StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(path);
                throw new InvalidDataException($"{downloadable.Url} has MD5 {md5}, {downloadable.Md5} expected.");
            }
        }
    }
}
