/*
 * Checks that Downloader marks a download Completed only when the file's MD5 matches the expected
 * digest. Each case serves a fixed 200000-byte payload from an in-process HttpListener on a free
 * loopback port and runs the downloader against that URL. With the right digest the state must be
 * Completed and the local file must hold exactly the payload. With a wrong digest the state must
 * be Failed, with a single InvalidMD5Exception, and no file left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Dorleren.Cartography.MyDownloader.Core;
using Xunit;

namespace Tests.NetworkingDto
{
    public class DownloaderTests
    {
        /// <summary>
        /// Each byte is i*7 truncated to 8 bits in the default unchecked context, e.g. i=37 gives
        /// 259 and stores 3, so the payload is not a run of one repeated value.
        /// </summary>
        private static readonly byte[] Content = Enumerable.Range(0, 200000).Select(i => (byte)(i * 7)).ToArray();

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DownloadEndsCompleteOnlyWhenTheMd5Matches(bool md5Matches)
        {
            // BitConverter gives "AB-CD-..."; removing the dashes leaves 32 uppercase hex digits.
            // The mismatch case uses 32 zeros, which has the same length.
            var md5 = md5Matches ? BitConverter.ToString(MD5.Create().ComputeHash(Content)).Replace("-", "") : new string('0', 32);
            // A fresh GUID folder per run keeps runs from sharing a partial file; this code does
            // not create that folder.
            var localFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "file.part");
            using (var listener = Serve(out var url))
            {
                var downloader = new Downloader(ResourceLocation.FromURL(url), null, localFile, 1, true, md5, true);
                downloader.Start();
                // Blocks until the download has finished, either way, so the state and file checks
                // below see the final result.
                downloader.WaitForConclusion();

                if (md5Matches)
                {
                    Assert.Equal(DownloaderState.Completed, downloader.State);
                    Assert.Equal(Content, File.ReadAllBytes(localFile));
                }
                else
                {
                    Assert.Equal(DownloaderState.Failed, downloader.State);
                    Assert.IsType<InvalidMD5Exception>(Assert.Single(downloader.Errors));
                    Assert.False(File.Exists(localFile));
                }
            }
        }

        /// <summary>
        /// Binds an HttpListener to a free port found as the fixture does; a background task
        /// answers exactly one request with the whole payload and its Content-Length, then closes
        /// the response. The caller disposes the returned listener.
        /// </summary>
        private static HttpListener Serve(out string url)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            url = $"http://127.0.0.1:{port}/file.bin";
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                context.Response.ContentLength64 = Content.Length;
                context.Response.OutputStream.Write(Content, 0, Content.Length);
                context.Response.Close();
            });
            return listener;
        }
    }
}
