/*
 * Read-only description of one file: downloadable key, file path and MD5 hash.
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
