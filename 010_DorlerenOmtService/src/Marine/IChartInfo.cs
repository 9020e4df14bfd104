/*
 * Read-only chart description: update key, sellable region id, download part number, major and
 * minor version, group code.
 */
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Marine
{
  public interface IChartInfo
  {
    IUpdateKey UpdateKey { get; }
    string SellableChartRegionId { get; }
    string DownloadPartNumber { get; }
    int MajorVersion { get; }
    int MinorVersion { get; }
    string GroupCode { get; }
  }
}
