/*
 * Read-only content delivery information: update key, download hosts, manifest URL, a downloadable
 * item and an MD5 hash.
 */
using System;

using Dorleren.Omt.Service.Download;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
  public interface IContentDeliverable
  {
    IUpdateKey UpdateKey { get; }
    IDownloadHosts DownloadHosts { get; }
    Uri ManifestUrl { get; }
    IDownloadable Downloadable { get; }
    string Md5 { get; }
  }
}
