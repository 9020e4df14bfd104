/*
 * Reads one data-type file from a connected device and deserializes it as a protobuf object of
 * type T. The request names the data type and a transfer direction. The operation waits for the
 * resource, fetches the device, then picks the first declared file for that type whose direction
 * matches. It builds a relative path from that entry, returns null if no file is there, and
 * otherwise deserializes the file. Encrypted types are decrypted first with the device's unit ID.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.DataTypes.MountPoints;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Util;
using Dorleren.Omt.Util.IO;
using NLog;
using ProtoBuf;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dorleren.Omt.Service.Operation.DataTypes
{
  public class ReadDataTypeFileRequest : IOperationRequest
  {
    public IDetailedDevice Device { get; set; }
    /// <summary>
    /// By default the operation looks for the file the device produces, not one it consumes.
    /// </summary>
    public TransferDirectionType TransferDirection { get; set; } = TransferDirectionType.OutputFromUnit;
    public string DataType { get; set; }
  }


  public class ReadDataTypeFileOperation<T> : DataTypeFileOperation<T> where T : class, IExtensible
  {
    private readonly string m_dataType;
    private readonly TransferDirectionType m_transferDirection;

    public ReadDataTypeFileOperation(ReadDataTypeFileRequest request, IDeviceIO io, IDeviceService deviceService) : base(request, io, deviceService, OperationType.FileRead)
    {
      if (request == null)
      {
        throw new ArgumentNullException(nameof(request));
      }
      // A whitespace-only name is rejected as well as null, with ArgumentNullException in both
      // cases.
      if(string.IsNullOrWhiteSpace(request.DataType))
      {
        throw new ArgumentNullException(nameof(request.DataType));
      }
      this.m_dataType = request.DataType;
      this.m_transferDirection = request.TransferDirection;
    }

    protected override async Task<T> RunAsync(CancellationToken cancelToken)
    {
      // The device is fetched only after the resource is acquired, so the snapshot reflects the
      // state under this operation's ownership.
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

      DeviceDataType[] dataTypesOfInterest = clone.DataTypes[m_dataType].ToArray();
      // HasFlag matches any entry whose direction includes all the requested bits, so an entry
      // flagged for both directions would also qualify. Only the first match in declaration order
      // is used.
      DeviceDataType dataType = dataTypesOfInterest.FirstOrDefault(i => i.TransferDirection.HasFlag(m_transferDirection));

      if (dataType == null)
      {
        throw new IOException($"This device does not support data type {m_dataType}");
      }

      // find the names of the files
      string fileName = $"{dataType.FileBase}.{dataType.FileExtension}";
    
      // The combined path is relative to the device's mount point and is resolved by the IO layer.
      string filePath = Path.Combine(dataType.FilePath, fileName); // relative
      bool exists = m_io.FileExistsAtStorageLocation(StorageLocation.Internal, clone.MountPoint, filePath);
      // A missing file is not an error: since T is a class, default(T) is null, and the caller
      // gets null.
      if (!exists) return default(T);

      using (var inStream = m_io.ReadFileInternal(clone.MountPoint, filePath))
      {
        // encrypted data types are encryted prior to writing
        if (!DataTypesRequiringEncryption.Contains(m_dataType))
        {
          return ProtoBuf.Serializer.Deserialize<T>(inStream);
        }

        // The whole file is buffered in memory because decryption works on a complete byte array,
        // not a stream.
        byte[] decrypted;
        using (var ms = new MemoryStream())
        {
          // first move it into memory
          await inStream.CopyToAsync(ms);

          // and decrypt the data
          decrypted = TEA.Decrypt(ms.ToArray(), clone.UnitID);
        }
        // now make it usable
        using (var ms = new MemoryStream(decrypted))
        {
          return ProtoBuf.Serializer.Deserialize<T>(ms);
        }
      }

    }

  }


}
