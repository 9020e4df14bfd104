/*
 * Gets safety-camera unlocks by calling the DLC service once per requested region, in order, one
 * call at a time. It pairs each region's download key with the unlock string and Gma returned for
 * it. The embedded-unlock half of the result is always null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dorleren.Omt.Device.DataTypes;
using Networking.Omt;
using Dorleren.Omt.Service.Dlc.SafetyCamera;

namespace Dorleren.Omt.Service.Operation.Dlc
{
  public class SafetyCameraActivator : IContentActivator
  {
    private readonly HttpClient m_httpClient;
    private readonly Request m_request;
    private readonly IDlcService _dlcService;

    public class Request
    {
      public IDevice Device { get; set; }
      public string Locale { get; set; }
      public IEnumerable<SafetyCameraRegion> Regions { get; set; }
    }

    /// <summary>
    /// The dlcService argument is stored without a null check, unlike the request and HTTP client.
    /// </summary>
    public SafetyCameraActivator(HttpClient httpClient, Request request, IDlcService dlcService)
    {
      if(request == null)
      {
        throw new ArgumentNullException("request");
      }
      if(request.Device == null)
      {
        throw new ArgumentException("request.Device can not be null");
      }
      if(request.Locale == null)
      {
        throw new ArgumentException("request.Locale can not be null");
      }

      m_httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
      m_request = request;
      _dlcService = dlcService;
    }

    public async Task<(List<Unlock>, List<EmbeddedUnlock>)> ActivateAsync()
    {
      var unlocks = new List<Unlock>();
      // Null Regions gives an empty unlock list. Each awaited call finishes before the next
      // starts, so unlocks appear in region order.
      foreach(SafetyCameraRegion region in m_request.Regions ?? Enumerable.Empty<SafetyCameraRegion>())
      {
          var response = await _dlcService.ActivateSafetyCamerasAsync(region.DownloadPartNumber, region.RegionId, m_request.Locale);
          // These unlocks are added without the key and payload filtering that the general
          // activator applies.
          unlocks.Add(new Unlock(region.DownloadKey, response.Unlock, response.Gma));
      }

      return (unlocks, null);
    }
  }
}
