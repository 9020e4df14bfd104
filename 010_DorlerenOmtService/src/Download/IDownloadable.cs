/*
 * Read-only downloadable item: key, update key, hosts, manifest and deliverable locations,
 * nullable size, MD5.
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
    Uri ManifestUrl { get; }
    Uri DeliverablePathAndQuery { get; }
    long? Size { get; }
    string DeliverableMd5 { get; }
  }
}
