/*
 * Extends IMapUpdate with release notes, a manifest URI, a bundle name and download hosts.
 */
using Dorleren.Omt.Service.Download;

namespace Dorleren.Omt.Service.Update.Map
{
    public interface IComputerMapUpdate : IMapUpdate
    {
        bool CanAutoStartDownload { get; }

        string ReleaseNotes { get; }

        System.Uri Manifest { get; }

        string BundleName { get; }

        IDownloadHosts DownloadHosts { get; }
    }
}
