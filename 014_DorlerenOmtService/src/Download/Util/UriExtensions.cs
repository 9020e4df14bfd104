/*
 * Extension helpers that build an item's full download address from its first host and path, and
 * remove one key from a UriBuilder query while keeping the other keys.
 */
using System;
using System.Linq;
using System.Net.Http;

namespace Dorleren.Omt.Service.Download.Util
{
  public static class UriExtensions
  {
    public static Uri GetDeliverableUri(this IDownloadable downloadable)
    {
      // Uses the first host of AllHosts, whatever the download priority.
      var host = downloadable.DownloadHosts?.AllHosts.FirstOrDefault();
      if (host is null)
        return null;

      if (downloadable.DeliverablePathAndQuery is null)
        return null;

      // If the two parts cannot be combined, the result is null.
      Uri.TryCreate(host, downloadable.DeliverablePathAndQuery, out var uri);
      return uri;
    }

    /// <summary>
    /// Removes a query parameter by key from a UriBuilder.
    /// </summary>
    public static void RemoveQueryParameter(this UriBuilder builder, string key)
    {
      var queryString = builder.Uri.ParseQueryString();

      if (queryString != null)
      {
        queryString.Remove(key);

        // Rebuilds the query from the remaining key/value pairs.
        builder.Query = queryString.ToString() ?? string.Empty;
      }
    }
  }
}
