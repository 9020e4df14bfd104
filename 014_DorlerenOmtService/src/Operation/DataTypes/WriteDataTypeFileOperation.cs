/*
 * Serializes a protobuf object and writes it to a device as the input file for a named data type.
 * The device must declare that type with an InputToUnit entry, which supplies the destination
 * folder, base name and extension. The object is serialized into memory and encrypted with the
 * device's unit ID when the type is in the encrypted set. It is then handed to the IO layer as a
 * transfer to internal storage. The result is true after the transfer call returns, and false when
 * no destination could be found.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using NLog;
using ProtoBuf;
using Serializer = ProtoBuf.Serializer;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.DataTypes
{
  public class WriteDataTypeFileRequest : IOperationRequest
  {
    public IDetailedDevice Device { get; set; }
    public string DataType { get; set; }
    public IExtensible ProtobufObject { get; set; }

  }

  public class WriteDataTypeFileOperation : DataTypeFileOperation<bool>
  {
    private readonly string m_dataType;
    private readonly IExtensible m_protobufObject;

    public WriteDataTypeFileOperation(WriteDataTypeFileRequest request, IDeviceIO io, IDeviceService deviceService) : base(request, io, deviceService, OperationType.FileRead)
    {
      // A null request is reported here as a missing DataType because of the null-conditional
      // access; that also guarantees request is non-null on the following line.
      this.m_dataType = request?.DataType ?? throw new ArgumentNullException(nameof(WriteDataTypeFileRequest.DataType));
      m_protobufObject = request.ProtobufObject ?? throw new ArgumentNullException(nameof(request.ProtobufObject));
    }

    protected override async Task<bool> RunAsync(CancellationToken cancelToken)
    {
      await WhenAcquiredAsync();
      var clone = await GetDeviceAsync(cancelToken);

      if (clone == null)
      {
        throw new IOException("Device is not connected");
      }
      if (!clone.DataTypes.Contains(m_dataType))
      {
        throw new IOException($"This device does not support data type {m_dataType}");
      }

      string filePath = null;
      // Only the first entry whose direction is exactly InputToUnit is used. This is an equality
      // test, unlike the flag test on the read side, so an entry with combined flags is skipped.
      foreach (DeviceDataType dataType in clone.DataTypes[m_dataType])
      {
        if (dataType.TransferDirection == TransferDirectionType.InputToUnit)
        {
          // find the destination filePath
          filePath = PathUtil.SafeCombine(dataType.FilePath, $"{dataType.FileBase}.{dataType.FileExtension}");
          break;
        }

      }
      if (string.IsNullOrWhiteSpace(filePath))
      {
        // A missing destination returns false instead of throwing, so callers must check the
        // result.
        Logger.Warn($@"Unable to determine where to place {m_dataType} input file."); return false;
      }

      byte[] bytes;
      // Serializing to a byte array first lets the same bytes be encrypted in place before
      // transfer.
      using (var ms = new MemoryStream())
      {
        Serializer.Serialize(ms, m_protobufObject);
        bytes = ms.ToArray();
      }

      // encrypted data types are encryted prior to writing
      if (DataTypesRequiringEncryption.Contains(m_dataType))
      {
        // The encryption key comes from the device's unit ID, matching what the read operation
        // uses to decrypt.
        bytes = TEA.Encrypt(bytes, clone.UnitID);
      }

      TransferObject transferObject = TransferObject.CreateDataTransferObject(bytes, filePath, StorageLocation.Internal);


      m_io.TransferFile(clone.MountPoint, transferObject);

      return true;

    }

  }
}
