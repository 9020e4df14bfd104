/*
 * Something that can be downloaded: its key, associated update key, hosts, deliverable path and
 * query, manifest URL, optional size and deliverable MD5.
 */
using System;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Download
{
    public interface IDownloadable
    {
        string DownloadKey { get; }

        IUpdateKey AssociatedUpdateKey { get; }

        IDownloadHosts DownloadHosts { get; }

        /// <summary>
        /// File path and query.
        /// </summary>
        Uri DeliverablePathAndQuery { get; }

        Uri ManifestUrl { get; }

        long? Size { get; }

        string DeliverableMd5 { get; }
    }
}
