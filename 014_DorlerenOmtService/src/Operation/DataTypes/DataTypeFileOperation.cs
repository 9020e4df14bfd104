/*
 * Serves as the shared base for operations that read or write protobuf data-type files on a
 * device. It holds the device IO handle and the set of data-type names whose file contents are
 * encrypted.
 */
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using NLog;
using ProtoBuf;
using System.Collections.Generic;

namespace Dorleren.Omt.Service.Operation.DataTypes
{
  public abstract class DataTypeFileOperation<T>
       : OperationBase<T>
  {
    protected static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    protected readonly IDeviceIO m_io;

    // data types on theht device that are encrypted (i.e connectconfig)
    protected static readonly HashSet<string> DataTypesRequiringEncryption = new HashSet<string>
    {
       "ConnectConfig"
    };

    protected DataTypeFileOperation(IOperationRequest request, IDeviceIO io, IDeviceService deviceService, OperationType operationType)
         : base(request, deviceService, operationType)
    {
      // Fails at construction when io is null, so derived operations can use m_io without checking
      // it.
      m_io = io ?? throw new System.ArgumentNullException(nameof(io));
    }

  }


}
