/*
 * Runs all ANT-FS work for one stick over a single host channel, under one lock. Each transfer
 * goes through Run. Run opens the stick on first use and searches again when another unit id is
 * asked for. It then authenticates with the stored pass key, runs the operation, and drops the
 * link unless KeepAlive's deadline is still ahead. _connectedUnitId and _authenticated describe
 * that one link and are reset together in Disconnect. Command pipe requests (create file, factory
 * reset, protobuf) are an upload to the CommandPipe index followed by a download of the reply.
 * Because Run tries only stored keys, a device that still needs pairing must go through
 * AuthenticateDevice first.
 */
using System.IO;
using System.Linq;
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using DeviceManagement.Fit;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.Ant;

/// <summary>
/// Owns the ANT stick's host channel: it finds ANT-FS devices, connects to one at a time and runs
/// the file and command pipe transfers on it. With no stick, every transfer throws
/// AntConnectionFailedException.
/// </summary>
internal class AntManager
{
    private const string FirmwarePath = "firmware";
    private const int ProtoResponseHeaderSize = 16;
    private const int ProtoResponseCodeIndex = 8;
    /// <summary>
    /// Used both by explicit searches and by the reconnect in Run, so one call can hold _lock for
    /// up to this long.
    /// </summary>
    private static readonly TimeSpan SearchTimeout = TimeSpan.FromSeconds(61);
    private static readonly TimeSpan BackgroundSearchInterval = TimeSpan.FromSeconds(30);
    private static readonly ILogger _logger = Log.CreateLogger<AntManager>();

    /// <summary>
    /// Guards the channel and the connection fields. _whitelist and _backgroundSearch are read and
    /// written without it.
    /// </summary>
    private readonly object _lock = new();
    private readonly AntPassKeys _passKeys = new();
    private AntDeviceId[] _whitelist = Array.Empty<AntDeviceId>();
    private AntHostChannel? _channel;
    /// <summary>
    /// Unit id of the device the channel is linked to. Null means no link, and then Disconnect does
    /// nothing.
    /// </summary>
    private uint? _connectedUnitId;
    /// <summary>
    /// Set only by a passed Authenticate on the current link. Disconnect clears it so the next link
    /// authenticates again.
    /// </summary>
    private bool _authenticated;
    /// <summary>
    /// The default MinValue is always in the past, so without KeepAlive every Run ends with a
    /// disconnect.
    /// </summary>
    private DateTime _keepAliveUntil;
    private CancellationTokenSource? _backgroundSearch;

    public event Action<IAntDevice>? KnownAntDeviceHasNewData;

    /// <summary>
    /// While enabled, the connection stays open after each operation until the timeout passes.
    /// </summary>
    public void KeepAlive(bool enable, TimeSpan timeout)
    {
        lock (_lock)
        {
            // Example: enabling with a 5-minute timeout at time t keeps links open after any
            // operation that ends before t+5min. Disabling also drops the current link at once.
            _keepAliveUntil = enable ? DateTime.UtcNow + timeout : DateTime.MinValue;
            if (!enable)
            {
                Disconnect();
            }
        }
    }

    /// <summary>
    /// Copied into an array, so later changes to the caller's sequence don't reach the background
    /// loop. Null clears the list.
    /// </summary>
    public void SetWhitelist(IEnumerable<AntDeviceId> whitelist) => _whitelist = whitelist?.ToArray() ?? Array.Empty<AntDeviceId>();

    /// <summary>
    /// Connects to the first device in range that the whitelist names (any device when it is
    /// empty) and the blacklist does not; null when none answers before the timeout.
    /// </summary>
    public IAntDevice? SearchForDevices(IEnumerable<AntDeviceId>? whitelist, IEnumerable<AntDeviceId>? blacklist, CancellationToken token)
    {
        lock (_lock)
        {
            var channel = OpenChannel();
            // Drops the old link before rebuilding the search list, because the channel holds one
            // connection.
            Disconnect();
            channel.Channel.ClearSearchDeviceList();
            var searchDevices = whitelist?.Select(i => new AntSearchDevice(i.UnitID, i.MfgId, i.DeviceType)).ToArray();
            // With a null or empty whitelist, a single entry with unit id, manufacturer and device
            // type all 0 is added. The summary treats that as matching any device.
            foreach (var device in searchDevices is { Length: > 0 } ? searchDevices : new[] { new AntSearchDevice(0, 0, 0) })
            {
                AddSearchDevice(channel, device);
            }

            if (channel.SearchForDevice(SearchTimeout, token).Code != ANTFS_HostChannel.Response.ConnectPass)
            {
                return null;
            }

            var found = channel.Channel.GetFoundDeviceParameters();
            uint unitId = found.DeviceParameters.DeviceID;
            // The blacklist can only be checked after connecting, since the unit id comes from the
            // found device's parameters. Only UnitID is compared.
            if (blacklist?.Any(i => i.UnitID == unitId) == true)
            {
                Disconnect();
                return null;
            }

            // Recording the unit lets a later Run for the same unit reuse this link without
            // searching.
            _connectedUnitId = unitId;
            // A stored pass key means no pairing is needed. Otherwise the device's own
            // pairing-enabled flag decides between on and off.
            var pairing = _passKeys.ContainsPassKey(unitId) ? PairingStatus.PairingNotNeeded
                : found.DeviceParameters.IsPairingEnabled() ? PairingStatus.PairingOn : PairingStatus.PairingOff;
            // Devices with the binary-protocol manufacturer id get the RenbeDex device type; all
            // others are plain ANT-FS devices.
            return found.DeviceParameters.ManufacturerID == Constants.DorlerenBinaryManufacturerID
                ? new AntRenbeDexDevice(found, pairing)
                : new AntFSDevice(found, pairing);
        }
    }

    /// <summary>
    /// Searches the whitelisted devices again and again, raising KnownAntDeviceHasNewData for each
    /// one found, until DisableBackgroundSearch.
    /// </summary>
    public void EnableBackgroundSearch()
    {
        // A second call while a loop exists does nothing.
        if (_backgroundSearch is not null)
        {
            return;
        }

        // The loop holds its own token source, so it still sees the cancel after
        // DisableBackgroundSearch nulls the field.
        var cts = _backgroundSearch = new CancellationTokenSource();
        Task.Run(async () =>
        {
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // An empty whitelist skips the search, which would otherwise accept any
                    // device. Each search takes _lock, so transfers wait meanwhile.
                    if (_whitelist.Length > 0 && SearchForDevices(_whitelist, null, cts.Token) is { } device)
                    {
                        KnownAntDeviceHasNewData?.Invoke(device);
                    }
                }
                catch (Exception ex)
                {
                    // Failures such as a missing stick are logged, and the loop tries again after
                    // the interval.
                    _logger.LogWarning(ex, "ANT background search failed.");
                }

                // A cancel during the delay throws outside the try, which ends the task as
                // canceled.
                await Task.Delay(BackgroundSearchInterval, cts.Token).ConfigureAwait(false);
            }
        });
    }

    public void DisableBackgroundSearch()
    {
        // A search in progress gets the same token; otherwise the loop stops at its next check or
        // delay.
        _backgroundSearch?.Cancel();
        _backgroundSearch = null;
    }

    /// <summary>
    /// Uses the stored pass key, or asks the device to pair under clientName and stores the key it
    /// gives.
    /// </summary>
    public bool AuthenticateDevice(uint unitId, string clientName) =>
        Run(unitId, channel => Authenticate(channel, unitId, clientName), authenticate: false);

    /// <summary>
    /// With no client name to pair under, only a stored pass key is tried.
    /// </summary>
    private bool Authenticate(AntHostChannel channel, uint unitId, string? clientName)
    {
        // With a stored key, pairing is never tried even when clientName is given. A refused
        // stored key returns false with no fallback.
        var passKey = _passKeys.GetPassKey(unitId);
        if (passKey is null && clientName is null)
        {
            return false;
        }

        var response = passKey is null
            ? channel.Authenticate(AuthenticationType.PAIRING_ONLY, clientName)
            : channel.Authenticate(AuthenticationType.PASSKEY_ONLY, passKey);
        if (response.Code != ANTFS_HostChannel.Response.AuthenticatePass)
        {
            return false;
        }

        // Pass-key authentication that returns no data leaves the stored key as it is.
        if (response.AuthData is { Length: > 0 })
        {
            _passKeys.SetPassKey(unitId, response.AuthData);
        }

        // Sets the flag and returns true in one step.
        return _authenticated = true;
    }

    public AntResponse DownloadDirectory(uint unitId) => Download(unitId, FileIndex.AntfsDirectory);

    public AntResponse Download(uint unitId, FileIndex index) =>
        Run(unitId, channel => Check(channel.Download(index), ANTFS_HostChannel.Response.DownloadPass, unitId, null));

    /// <summary>
    /// A passed upload comes back as Code OK.
    /// </summary>
    public AntResponse Upload(uint unitId, FileIndex index, string path, byte[] data) => Run(unitId, channel =>
    {
        // Other codes come back unchanged instead of being thrown, unlike Download and Erase,
        // which go through Check.
        var response = channel.Upload(index, data);
        if (response.Code == ANTFS_HostChannel.Response.UploadPass)
        {
            response.Code = ANTFS_HostChannel.Response.OK;
        }

        return response;
    });

    public void Erase(uint unitId, FileIndex index) =>
        Run(unitId, channel => Check(channel.EraseData(index), ANTFS_HostChannel.Response.ErasePass, unitId, null));

    /// <summary>
    /// A transfer that gets no reply in time throws with Code Timeout.
    /// </summary>
    public byte[] ManualTransfer(uint unitId, byte[] data, uint timeout) => Run(unitId, channel =>
    {
        var response = channel.ManualTransfer(FileIndex.DorlerenBinaryData, data, timeout);
        // None is read as no reply, so the thrown AntResponseException carries Timeout rather than
        // None.
        if (response.Code == ANTFS_HostChannel.Response.None)
        {
            response.Code = ANTFS_HostChannel.Response.Timeout;
        }

        return Check(response, ANTFS_HostChannel.Response.ManualTransferPass, unitId, null).TransferData;
    });

    /// <summary>
    /// A firmware file reuses the index of the firmware of its type already there; any other file
    /// gets the index the device picks.
    /// </summary>
    public FileIndex CreateFile(uint unitId, string path, uint size, ANTFS_Directory dir)
    {
        // An unknown path throws before any device traffic.
        var (type, subtype) = GetTypeSubtype(path) ?? throw new DirectoryNotFoundException($"Destination path {path} refers to an unknown directory.");
        if (type == Constants.AntFSFirmwareType)
        {
            // A null dir gives null here, so a create command is sent. For "firmware/5", the first
            // directory entry of firmware type with subtype 5 is reused without contacting the
            // device.
            var existing = dir?.dirFiles.Values.Where(i => i.FileDataType == type && i.FileSubType == subtype).ToArray();
            if (existing is { Length: > 0 })
            {
                return (FileIndex)existing[0].FileIndex;
            }
        }

        using var packet = new MemoryStream();
        using var writer = new BinaryWriter(packet);
        // Sixteen bytes in all. Bytes 0–3 are the command byte and three zeros; 4–7 hold the size
        // as little-endian. Byte 8 is the type, 9 the subtype, 10–12 are zero, 13 is 0xFF only
        // when the subtype is 0, and 14–15 are 0xFFFF.
        writer.Write(new byte[] { (byte)CommandPipeMsg.CreateFile, 0, 0, 0 });
        writer.Write(size);
        writer.Write(type);
        writer.Write(subtype);
        writer.Write((ushort)0);
        writer.Write((byte)0);
        writer.Write(subtype == 0 ? (byte)0xFF : (byte)0);
        writer.Write(ushort.MaxValue);
        var response = SendCommand(unitId, CommandPipeMsg.CreateFile, packet.ToArray());
        // The new index is the little-endian ushort at bytes 12–13 of the reply. A reply shorter
        // than 14 bytes passes SendCommand's check but makes BitConverter throw.
        return (FileIndex)BitConverter.ToUInt16(response, 12);
    }

    public void FactoryReset(uint unitId)
    {
        // The packet is the command byte followed by seven zeros. Disconnect runs outside Run, so
        // it takes the lock itself.
        SendCommand(unitId, CommandPipeMsg.FactoryReset, new byte[] { (byte)CommandPipeMsg.FactoryReset, 0, 0, 0, 0, 0, 0, 0 });
        lock (_lock)
        {
            Disconnect();
        }
    }

    /// <summary>
    /// The request carries only the header and the id; the reply's bytes after its 16-byte header
    /// are returned.
    /// </summary>
    public byte[] RequestProtobufData(uint unitId, AntProtobufId id) =>
        ProtobufPayload(SendCommand(unitId, CommandPipeMsg.RequestProto, ProtobufPacket(CommandPipeMsg.RequestProto, id, Array.Empty<byte>())), id);

    /// <summary>
    /// ProtobufPayload is called only for its checks; the payload is discarded.
    /// </summary>
    public void SendProtobufData(uint unitId, byte[] data, AntProtobufId id) =>
        ProtobufPayload(SendCommand(unitId, CommandPipeMsg.SendProto, ProtobufPacket(CommandPipeMsg.SendProto, id, data)), id);

    /// <summary>
    /// The indexes of the directory's files under path: a FIT data type name (FIT files of that
    /// type) or firmware/N (firmware of type N); none for any other path.
    /// </summary>
    public static IEnumerable<ushort> FilterDirectory(ANTFS_Directory directory, string path)
    {
        // A null directory or an unrecognized path yields no indexes.
        if (directory is null || GetTypeSubtype(path) is not var (type, subtype))
        {
            return Enumerable.Empty<ushort>();
        }

        return directory.dirFiles.Values.Where(i => i.FileDataType == type && i.FileSubType == subtype).Select(i => i.FileIndex).ToArray();
    }

    private static (byte Type, byte Subtype)? GetTypeSubtype(string path)
    {
        // Splitting on both separators accepts "firmware/3" or "firmware\3" where the platform
        // defines both. Split always returns at least one part, so parts[0] exists. FIT names must
        // match exactly, including case.
        var parts = (path ?? string.Empty).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        var fit = Fit.Constants.FitDataTypes.Values.FirstOrDefault(i => i.FitName == parts[0]);
        if (fit is not null)
        {
            return (Constants.AntFSFitDataType, (byte)fit.FitType);
        }

        // "firmware" alone, or "firmware/300" where 300 isn't a byte, gives null.
        return parts[0] == FirmwarePath && parts.Length > 1 && byte.TryParse(parts[1], out byte fileType)
            ? (Constants.AntFSFirmwareType, fileType)
            : null;
    }

    private static byte[] ProtobufPacket(CommandPipeMsg command, AntProtobufId id, byte[] data) =>
        new byte[] { (byte)command, 0, 0, 0 }.Concat(BitConverter.GetBytes((uint)id)).Concat(data).ToArray();

    private static byte[] ProtobufPayload(byte[] response, AntProtobufId id)
    {
        // Byte 8 must hold the no-error code in addition to SendCommand's byte-6 check, which runs
        // first.
        if (response is null || response.Length < ProtoResponseHeaderSize || response[ProtoResponseCodeIndex] != Constants.CommandPipeResponseNoError)
        {
            throw new IOException($"The device refused the protobuf request {id}.");
        }

        // Example: a 20-byte reply gives a 4-byte payload; a reply of exactly 16 bytes gives an
        // empty array.
        return response.Skip(ProtoResponseHeaderSize).ToArray();
    }

    /// <summary>
    /// Uploads the command to the command pipe, then downloads the device's reply to it.
    /// </summary>
    private byte[] SendCommand(uint unitId, CommandPipeMsg command, byte[] packet) => Run(unitId, channel =>
    {
        // The reply is downloaded only after the command upload passed. Both steps run inside one
        // Run, so no other operation can come between them.
        Check(channel.Upload(FileIndex.CommandPipe, packet), ANTFS_HostChannel.Response.UploadPass, unitId, command);
        var response = Check(channel.Download(FileIndex.CommandPipe, command), ANTFS_HostChannel.Response.DownloadPass, unitId, command);
        // The reply must be longer than 6 bytes and carry the no-error code at byte 6.
        if (response.TransferData is not { Length: > 6 } || response.TransferData[6] != Constants.CommandPipeResponseNoError)
        {
            throw new AntResponseException("The device refused the command.", unitId, command, response);
        }

        return response.TransferData;
    });

    /// <summary>
    /// command is null for operations outside the command pipe; it is kept in the exception only to
    /// describe the failure.
    /// </summary>
    private static AntResponse Check(AntResponse response, ANTFS_HostChannel.Response expected, uint unitId, CommandPipeMsg? command) =>
        response.Code == expected ? response : throw new AntResponseException("Unexpected ANT-FS response.", unitId, command, response);

    /// <summary>
    /// Wraps the action in a Func that returns true, so it can reuse the generic Run.
    /// </summary>
    private void Run(uint unitId, Action<AntHostChannel> operation) => Run(unitId, channel =>
    {
        operation(channel);
        return true;
    });

    /// <summary>
    /// Connects to the device if it is not the one connected, authenticates with its stored pass
    /// key unless told not to, runs the operation, and disconnects afterwards unless KeepAlive
    /// holds the connection.
    /// </summary>
    private T Run<T>(uint unitId, Func<AntHostChannel, T> operation, bool authenticate = true)
    {
        lock (_lock)
        {
            AntLog.StartLibraryLogs();
            var channel = OpenChannel();
            try
            {
                // Searches again only when no link is open or another unit is linked. The search
                // entry gives the unit id with manufacturer and device type 0.
                if (_connectedUnitId != unitId)
                {
                    Disconnect();
                    channel.Channel.ClearSearchDeviceList();
                    AddSearchDevice(channel, new AntSearchDevice(unitId, 0, 0));
                    // No token is passed, so this search can't be cancelled and holds the lock
                    // until it ends.
                    if (channel.SearchForDevice(SearchTimeout, CancellationToken.None).Code != ANTFS_HostChannel.Response.ConnectPass)
                    {
                        throw new AntConnectionFailedException($"ANT device {unitId} did not answer.");
                    }

                    _connectedUnitId = unitId;
                }

                // Authenticates once per link. A null client name means only the stored key is
                // tried, and a refusal throws.
                if (authenticate && !_authenticated && !Authenticate(channel, unitId, null))
                {
                    throw new AntConnectionFailedException($"ANT device {unitId} refused authentication.");
                }

                return operation(channel);
            }
            finally
            {
                // The finally also runs when the operation throws, so a failed transfer drops the
                // link too unless KeepAlive holds it.
                if (DateTime.UtcNow >= _keepAliveUntil)
                {
                    Disconnect();
                }
            }
        }
    }

    private static void AddSearchDevice(AntHostChannel channel, AntSearchDevice device)
    {
        var mask = device.DeviceMask;
        var parameters = device.DeviceParams;
        channel.Channel.AddSearchDevice(ref mask, ref parameters);
    }

    private AntHostChannel OpenChannel()
    {
        try
        {
            // The channel is created on first use and kept for the manager's life. A construction
            // failure, such as having no stick, becomes AntConnectionFailedException, and the next
            // call tries again.
            return _channel ??= new AntHostChannel(new ANT_Device());
        }
        catch (ANT_Exception ex)
        {
            throw new AntConnectionFailedException(ex.Message);
        }
    }

    private void Disconnect()
    {
        // Runs only while a unit is recorded, so calling Disconnect repeatedly is harmless.
        if (_connectedUnitId is not null)
        {
            _connectedUnitId = null;
            _authenticated = false;
            _channel?.Disconnect();
        }
    }
}
