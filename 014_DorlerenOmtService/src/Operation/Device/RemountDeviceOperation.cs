/*
 * Asks a connected device to remount in portable-device mode and waits for it to come back. The
 * operation waits for the resource, re-reads the attached devices, and finds this unit by its ID.
 * It returns early with a descriptive response if the unit is absent or cannot remount. Otherwise
 * it triggers the remount and waits up to 30 seconds for the unit to reattach. It throws if the
 * unit does not return as a portable device. Progress phases are reported through the optional
 * progress sink as it goes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Shared.Analytics;
using NLog;

namespace Dorleren.Omt.Service.Operation.Device
{
  /// <summary>
  /// The KnownType entries let a data-contract serializer handle the interface-typed Device
  /// property when it holds either listed concrete class.
  /// </summary>
  [DataContract]
  [KnownType(typeof(DorlerenDevice))]
  [KnownType(typeof(DetailedDevice))]
  public class RemountDeviceRequest
  {
    [DataMember(Order = 0, Name = "Device")]
    public IDevice Device { get; set; }
  }

  [DataContract]
  public class RemountDeviceResponse
  {
    /// <summary>
    /// The private readonly fields themselves are the data members, so serialization reads and
    /// writes them directly while the public properties stay read-only.
    /// </summary>
    [DataMember(Order = 0, Name = "IsAttached")]
    private readonly bool m_isAttached;
    [DataMember(Order = 1, Name = "SupportsRemount")]
    private readonly bool m_supportsRemount;
    [DataMember(Order = 2, Name = "IsSuccessful")]
    private readonly bool m_isSuccessful;

    public bool IsAttached => m_isAttached;
    public bool SupportsRemount => m_supportsRemount;
    public bool IsSuccessful => m_isSuccessful;

    public RemountDeviceResponse(bool isAttached, bool supportsRemount, bool isSuccessful)
    {
      m_isAttached = isAttached;
      m_supportsRemount = supportsRemount;
      m_isSuccessful = isSuccessful;
    }
  }

  public class RemountDeviceOperation : OperationBase<RemountDeviceResponse>
  {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly IDevice m_device;
    private readonly IDeviceService m_deviceService;
    private readonly IDeviceIO m_deviceIo;
    private readonly IProgress<IOperationStatus> m_progress;
    private readonly OperationStatus m_status;

    /// <summary>
    /// Unlike the other arguments, progress may be null and is not checked here.
    /// </summary>
    public RemountDeviceOperation(IDevice device, IDeviceService deviceService, IDeviceIO deviceIo, IProgress<IOperationStatus> progress)
        : base(device, deviceService, OperationType.RemountDevice, null, false)
    {
      if(device == null)
      {
        throw new ArgumentNullException("device");
      }
      if(deviceService == null)
      {
        throw new ArgumentNullException("deviceService");
      }
      if(deviceIo == null)
      {
        throw new ArgumentNullException("deviceIo");
      }

      m_device = device;
      m_deviceIo = deviceIo;
      m_deviceService = deviceService;
      m_progress = progress;

      // The status ID is derived from the unit ID, so two remounts of the same unit share an ID.
      // For a unit ID of 42, the ID is "RemountDeviceOperation_42".
      string operationId = $"RemountDeviceOperation_{device.UnitID}";
      m_status = new OperationStatus(Token, OperationType.RemountDevice, "Remount Device", operationId, false);
      m_status.PreparationComplete = true; // There is currently no preparation work
    }

    protected override async Task<RemountDeviceResponse> RunAsync(CancellationToken cancelToken)
    {
      // The waiting phase is reported only when the resource is not already free, so an
      // uncontended run skips that update.
      Task resourceTask = WhenAcquiredAsync();
      if (!resourceTask.IsCompleted)
        m_status.SetPhase(Phase.WaitingForResource).ReportTo(m_progress);
      await resourceTask;
      cancelToken.ThrowIfCancellationRequested();

      m_status.SetPhase(Phase.Preparing);
      var attachedDevices = await m_deviceService.GetAttachedDevicesAsync(true);
      // The fresh list is matched by unit ID because the device passed in may hold an outdated
      // mount point.
      IDeviceInfo attachedDevice = (from d in attachedDevices where d.UnitID == m_device.UnitID
                                    select d).FirstOrDefault();

      if (attachedDevice == null)
      {
        Logger.Info($"Device {m_device.UnitID} is not attached. Cannot remount.");
        // There are three outcomes: not attached gives (false, false, false), attached but
        // unsupported gives (true, false, false), and only a completed remount gives (true, true,
        // true).
        return new RemountDeviceResponse(isAttached: false, supportsRemount: false, isSuccessful: false);
      }

      if (!m_deviceIo.SupportsRemount(attachedDevice.MountPoint, MountType.PortableDevice))
      {
        Logger.Info($"Device {m_device.UnitID} is attached but does not support remount.");
        return new RemountDeviceResponse(isAttached: true, supportsRemount: false, isSuccessful: false);
      }

      m_status.SetPhase(Phase.Finalizing).ReportTo(m_progress);

      // Task.Run's token only stops the work from starting; once RemountDevice runs, it finishes,
      // and cancellation is noticed on the next line.
      await Task.Run(() => m_deviceIo.RemountDevice(attachedDevice.MountPoint, MountType.PortableDevice), cancelToken);
      cancelToken.ThrowIfCancellationRequested();

      m_status.SetPhase(Phase.WaitingForDeviceConnection).ReportTo(m_progress);

      IDevice remountedDevice = null;
      // The reattach wait races a 30-second delay. If the delay wins, remountedDevice stays null
      // and the operation throws below.
      Task<IDevice> deviceWaitTask = WhenDeviceAttachedAsync(m_device.UnitID, cancelToken);
      Task timeoutTask = Task.Delay(TimeSpan.FromSeconds(30), cancelToken);
      if (await Task.WhenAny(timeoutTask, deviceWaitTask) == deviceWaitTask)
      {
        remountedDevice = await deviceWaitTask;
      }
      else
      {
        Logger.Warn($"The remounted device ({m_device.UnitID}) could not be found within the timeout.");
      }

      // A unit that reattaches in some other mount type counts as a failure just like one that
      // never returns.
      if (remountedDevice == null || remountedDevice.MountPoint.MountType != MountType.PortableDevice)
      {
        throw new IOException($"Device {m_device.UnitID} failed to remount successfully.");
      }

      return new RemountDeviceResponse(isAttached: true, supportsRemount: true, isSuccessful: true);
    }

  }
}
