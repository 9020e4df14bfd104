/*
 * Carries the input and output of a query for the Connect IQ items installed on a device. The
 * response copies each incoming sequence into its own list once, at construction, and then exposes
 * those lists only through read-only views. Store apps, preloaded apps and the app order travel as
 * three separate collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.ConnectIqService;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.DataTypes;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Extensions;
using NLog;

namespace Dorleren.Omt.Service.Operation.ConnnectIq
{
  public class GetInstalledIqItemsRequest
  {
    public IDevice Device { get; set; }
  }

  public class GetInstalledIqItemsResponse
  {
    /// <summary>
    /// The three backing lists are filled only by the constructor and never replaced, so each
    /// read-only view keeps pointing at the same list for the life of the object.
    /// </summary>
    private readonly List<IqStoreApp> m_storeApps;
    private readonly List<IqPreloadedApp> m_preloadedApps;
    private readonly List<Guid> m_orderedAppIds;

    // Get returns ReadOnlyCollection instead of List
    public IReadOnlyList<IqStoreApp> StoreApps => m_storeApps.AsReadOnly();
    // Get returns ReadOnlyCollection instead of List
    public IReadOnlyList<IqPreloadedApp> PreloadedApps => m_preloadedApps.AsReadOnly();
    // Get returns ReadOnlyCollection instead of List
    public IReadOnlyList<Guid> OrderedAppIds => m_orderedAppIds.AsReadOnly();

    /// <summary>
    /// A null argument becomes an empty list rather than staying null, so callers can enumerate
    /// every property without a null check. For example, passing null for preloadedApps yields
    /// PreloadedApps.Count == 0.
    /// </summary>
    public GetInstalledIqItemsResponse(IEnumerable<IqStoreApp> storeApps,
                                       IEnumerable<IqPreloadedApp> preloadedApps,
                                       IEnumerable<Guid> orderedAppIds)
    {
      // ToList enumerates the sequence immediately, so a lazy query passed in runs here and later
      // changes to its source do not show up in the response.
      m_storeApps = storeApps != null ? storeApps.ToList() : new List<IqStoreApp>();
      m_preloadedApps = preloadedApps != null ? preloadedApps.ToList() : new List<IqPreloadedApp>();
      m_orderedAppIds = orderedAppIds != null ? orderedAppIds.ToList() : new List<Guid>();
    }
  }
}
