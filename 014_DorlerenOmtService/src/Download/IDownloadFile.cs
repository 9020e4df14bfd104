/*
 * A downloaded file: its downloadable key, local path and MD5.
 */
namespace Dorleren.Omt.Service.Download
{
    public interface IDownloadFile
    {
        string DownloadableKey { get; }

        string FilePath { get; }

        string Md5 { get; }
    }
}
