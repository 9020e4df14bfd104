/*
 * Copies one stream into another in 256,000-byte chunks while honoring cancellation and reporting
 * the running byte count, and can optionally verify an MD5 checksum. The hash is computed only
 * when a non-blank expected MD5 string is given. The comparison runs after every chunk has been
 * written, so the destination already holds all the copied bytes when InvalidMD5Exception is
 * thrown.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Download.Util
{
    //--------------------------------------------------------------//
    /// <summary>
    /// Extension helpers for Stream manipulation
    /// </summary>
    public static class StreamExtensions
    {
        /// <summary>
        /// Copies the current Stream to another, given a CancellationToken
        /// </summary>
        /// <param name="source">The source stream.</param>
        /// <param name="destination">The destination stream.</param>
        /// <param name="cancelToken">The cancel token.</param>
        /// <param name="md5">The MD5.</param>
        /// <param name="progress">The reporting mechanism to track bytes read</param>
        public static async Task CopyToAsync(this Stream source,
                                             Stream destination,
                                             CancellationToken cancelToken,
                                             string md5 = null,
                                             IProgress<long> progress = null)
        {
            byte[] buffer = new byte[256000]; // 256K buffer size
            long totalRead = 0L;

            MD5 md5Hasher = null;

            using (md5Hasher = System.Security.Cryptography.MD5.Create())
            {
                int bytesRead;

                // A read of 0 bytes marks the end of the source; each chunk is written before it
                // is hashed and counted.
                while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length, cancelToken)) > 0)
                {
                    await destination.WriteAsync(buffer, 0, bytesRead, cancelToken);
                    // Stops between chunks if cancellation was requested while the write was in
                    // progress.
                    cancelToken.ThrowIfCancellationRequested();
                    if (!string.IsNullOrWhiteSpace(md5))
                    {
                        md5Hasher.TransformBlock(buffer, 0, bytesRead, null, 0);
                    }
                    totalRead += bytesRead;
                    // Reports cumulative bytes, for example 256000 and then 512000, not the size
                    // of each chunk.
                    progress?.Report(totalRead);
                }

                if (!string.IsNullOrWhiteSpace(md5))
                {
                    // An empty final block completes the hash over all the chunks fed in by
                    // TransformBlock.
                    md5Hasher.TransformFinalBlock(buffer, 0, 0);
                    var hash = md5Hasher.Hash;
                    // BitConverter gives dash-separated uppercase hex pairs. Stripping the dashes
                    // gives the 32-character form, and the comparison ignores case so lowercase
                    // expected values also match.
                    var md5String = System.BitConverter.ToString(hash).Replace("-", string.Empty);

                    if (!md5.Equals(md5String, StringComparison.InvariantCultureIgnoreCase))
                    {
                        throw new Cartography.MyDownloader.Core.InvalidMD5Exception($"{md5String} does not match {md5}");
                    }
                }
            }
        }
    }
    //--------------------------------------------------------------//
}
