/*
 * Activates downloadable content through a general activation service over HTTP. The activator
 * posts the client info, unit ID, download keys and activation token as JSON to the configured
 * URL. It then reads the response as an untyped JSON tree and turns each entry in its FileUnlocks
 * array into an Unlock. Entries that lack a key, or that have neither an unlock string nor Gma
 * bytes, are logged and skipped. The embedded-unlock half of the result is always null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using Dorleren.Cartography.Services.Interface.ProtoBufService.Dto.Common;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Util;
using Newtonsoft.Json.Linq;
using NLog;

namespace Dorleren.Omt.Service.Operation.Dlc
{
  public class GeneralActivator : IContentActivator
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly HttpClient m_httpClient;
    private readonly IDevice m_device;
    private readonly IEnumerable<string> m_downloadKeys;
    private readonly string m_locale;
    private readonly Uri m_activationUrl;
    private readonly string m_activationToken;
    private OmtUtil m_omtUtil;

    public class Request
    {
      public IDevice Device { get; set; }
      public IEnumerable<string> DownloadKeys { get; set; }
      public string Locale { get; set; }
      public Uri ActivationUrl { get; set; }
      public string ActivationToken { get; set; }
    }

    /// <summary>
    /// The key is required, plus at least one payload. For example, key "A" with unlock "" and gma
    /// null returns null, while key "A" with gma holding 0 bytes still yields an Unlock, because
    /// only a null array counts as missing.
    /// </summary>
    private static Unlock CreateUnlock(string key, string unlock, byte[] gma)
    {
      if (string.IsNullOrWhiteSpace(key)) return null; // ensure no null contents
      if (string.IsNullOrWhiteSpace(unlock) && gma == null) return null; // ensure no useless element
      return new Unlock(key, unlock, gma);
    }

    /// <summary>
    /// The arguments are checked in this order: omtUtil, request, ActivationUrl and Device first,
    /// and httpClient last. So with several bad arguments, the first failing check decides the
    /// exception.
    /// </summary>
    public GeneralActivator(HttpClient httpClient, OmtUtil omtUtil, Request request)
    {
      if(omtUtil == null)
      {
        throw new ArgumentNullException("omtUtil");
      }
      if(request == null)
      {
        throw new ArgumentNullException("request");
      }
      if(request.ActivationUrl == null)
      {
        throw new ArgumentException("request.ActivationUrl can not be null");
      }
      if(request.Device == null)
      {
        throw new ArgumentException("rquest.Device can not be null");
      }

      m_httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
      m_omtUtil = omtUtil;
      m_device = request.Device;
      m_activationUrl = request.ActivationUrl;
      m_activationToken = request.ActivationToken;
      m_downloadKeys = request.DownloadKeys;
      m_locale = request.Locale;
    }

    // Returns the unlock data that will be used to build the download request to call for the transferring the downloaded package.
    // It is a caller's responsibility to make sure the right activator is chosen for download. There is no type checking.
    public async Task<(List<Unlock>, List<EmbeddedUnlock>)> ActivateAsync()
    {
      Client clientInfo = m_omtUtil.GetClientInfo(m_locale);
      var request = new GeneralActivationRequest
      {
        ClientInfo = clientInfo,
        UnitId = m_device.UnitID,
        DownloadKeys = m_downloadKeys?.ToList() ?? new List<string>(),
        ActivationToken = m_activationToken,
      };

      HttpResponseMessage response = await m_httpClient.PostAsJsonAsync(m_activationUrl, request);
      // Any non-success status throws here before the body is read.
      response.EnsureSuccessStatusCode();

      // a technical way that support any returned structure
      string contents = await response.Content.ReadAsStringAsync();
      dynamic tree = JToken.Parse(contents);
      var retval = new List<Unlock>();
      // If FileUnlocks is missing or not an array, the as-cast yields null and the loop runs zero
      // times, so the result is an empty list.
      foreach (dynamic file in tree.FileUnlocks as JArray ?? new JArray())
      {
        string key = file.DownloadKey;
        string unlock = file.Unlock;
        // The JSON value goes through Json.NET's conversion to byte[], and a missing Gma property
        // leaves gma null.
        byte[] gma = file.Gma;
        Unlock elem = CreateUnlock(key, unlock, gma);
        if (elem == null) Logger.Info("Unlock is malformed. Skipping...");
        else retval.Add(elem);
      }

      return (retval, null);
    }
  }
}
