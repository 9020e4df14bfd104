/*
 * Carries a device together with the store apps, preloaded apps and app order to apply to it in an
 * update request.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.ConnectIqService;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.Log;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Operation.DataTypes;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Extensions;
using NLog;
using ProtoBuf;

namespace Dorleren.Omt.Service.Operation.ConnnectIq
{
  public class UpdateInstalledIqItemsRequest
  {
    public IDevice Device { get; set; }
    /// <summary>
    /// Unlike the query response, these are plain settable lists with no null-to-empty conversion,
    /// so a caller can leave any of them null.
    /// </summary>
    public List<IqStoreApp> StoreApps { get; set; }
    public List<IqPreloadedApp> PreloadedApps { get; set; }
    public List<Guid> OrderedAppIds { get; set; }
  }
}
