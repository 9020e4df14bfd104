/*
 * Holds the target device and the Connect IQ item that an install request carries.
 */
using Dorleren.Omt.ConnectIqService;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Util;
using Dorleren.Omt.Service.Update.ConnectIq;
using NLog;

namespace Dorleren.Omt.Service.Operation.ConnnectIq
{
  public class InstallIqItemRequest
  {
    public IDevice Device { get; set; }
    public IIqItem IqItem { get; set; }
  }
}
