// Stand-in for ANT_Managed_Library, the library of the ANT USB stick (a device, not rebuilt here).
// It finds no stick: ANT_Common counts no USB device and opening an ANT_Device throws
// ANT_Exception, so the program's ANT code runs and reports no device. ANTFS_Directory parses a
// downloaded ANT-FS directory for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ANT_Managed_Library
{
    public class ANT_Exception : Exception
    {
        public ANT_Exception(string message) : base(message) { }
    }

    public static class ANT_Common
    {
        public static uint getNumDetectedUSBDevices() => 0;

        public static bool enableDebugLogs() => false;

        public static bool enableDebugLogs(string debugPath) => false;
    }

    public class ANT_Channel
    {
        private ANT_Channel() { }
    }

    public class ANT_Device : IDisposable
    {
        public enum serialErrorCode : byte
        {
            SERIAL_FAIL
        }

        public delegate void dSerialErrorHandler(ANT_Device sender, serialErrorCode error, bool isCritical);

        public event dSerialErrorHandler serialError;

        public ANT_Device() => throw new ANT_Exception("No ANT USB device found.");

        public ANT_Channel getChannel(int num) => throw new ANT_Exception("No ANT USB device found.");

        /// <summary>A device paired with the stick at the factory.</summary>
        public struct FactoryPairing
        {
            public uint DeviceId;
        }

        /// <summary>
        /// The pairings the stick keeps from the factory; with no stick there are none.
        /// </summary>
        public IEnumerable<FactoryPairing> getFactorySavedPairingInfo() => new FactoryPairing[0];

        public static void shutdownDeviceInstance(ref ANT_Device deviceToShutdown) => deviceToShutdown = null;

        public void Dispose() { }
    }
}

namespace ANT_Managed_Library.ANTFS
{
    public enum AuthenticationType : byte
    {
        PASS_THROUGH = 0,
        PAIRING_ONLY = 2,
        PASSKEY_ONLY = 3
    }

    /// <summary>
    /// The ANT-FS beacon's client parameters; status byte 1 holds the data available (bit 5) and
    /// pairing enabled (bit 7) bits.
    /// </summary>
    public struct ANTFS_DeviceParameters
    {
        private const byte DataAvailableBit = 0x20;
        private const byte PairingBit = 0x80;

        public uint DeviceID;
        public ushort ManufacturerID;
        public ushort DeviceType;
        public byte AuthenticationType;
        public byte StatusByte1;
        public byte StatusByte2;

        public void SetPairingBit(bool value) => StatusByte1 = value ? (byte)(StatusByte1 | PairingBit) : (byte)(StatusByte1 & ~PairingBit);

        public void SetDataAvailableBit(bool value) => StatusByte1 = value ? (byte)(StatusByte1 | DataAvailableBit) : (byte)(StatusByte1 & ~DataAvailableBit);

        public bool IsPairingEnabled() => (StatusByte1 & PairingBit) != 0;

        public bool IsDataAvailable() => (StatusByte1 & DataAvailableBit) != 0;
    }

    public struct ANTFS_ConfigParameters
    {
        public uint CfgAuthTimeout;
    }

    /// <summary>
    /// How far a transfer has come.
    /// </summary>
    public class TransferStatus
    {
        public uint ByteProgress;
        public uint TotalLength;
    }

    public static class Print
    {
        public static string AsEnum(this ANTFS_HostChannel.Response response) => response.ToString();

        public static string AsEnum(this ANTFS_HostChannel.State state) => state.ToString();
    }

    public class ANTFS_SearchResults
    {
        public ANTFS_DeviceParameters DeviceParameters;
        public string FriendlyName;
    }

    /// <summary>
    /// An ANT-FS directory: a 16-byte header, then one 16-byte little-endian entry a file.
    /// </summary>
    public class ANTFS_Directory
    {
        private const int EntryLength = 16;

        public struct Entry
        {
            public ushort FileIndex;
            public byte FileDataType;
            public byte FileSubType;
            public ushort FileNumber;
            public byte SpecificFlags;
            public byte GeneralFlags;
            public uint FileSize;
            public uint TimeStamp;
        }

        public readonly Dictionary<ushort, Entry> dirFiles = new Dictionary<ushort, Entry>();

        public ANTFS_Directory(byte[] dirData)
        {
            if (dirData == null || dirData.Length < EntryLength || dirData.Length % EntryLength != 0)
            {
                throw new ANT_Exception("Invalid ANT-FS directory.");
            }

            for (int offset = EntryLength; offset < dirData.Length; offset += EntryLength)
            {
                var entry = new Entry
                {
                    FileIndex = BitConverter.ToUInt16(dirData, offset),
                    FileDataType = dirData[offset + 2],
                    FileSubType = dirData[offset + 3],
                    FileNumber = BitConverter.ToUInt16(dirData, offset + 4),
                    SpecificFlags = dirData[offset + 6],
                    GeneralFlags = dirData[offset + 7],
                    FileSize = BitConverter.ToUInt32(dirData, offset + 8),
                    TimeStamp = BitConverter.ToUInt32(dirData, offset + 12)
                };
                dirFiles[entry.FileIndex] = entry;
            }
        }

        public IEnumerable<ushort> GetAllIndexes() => dirFiles.Keys.ToArray();

        /// <summary>
        /// The indexes of the files whose entries match.
        /// </summary>
        public IEnumerable<ushort> GetIndexes(Func<Entry, bool> match) => dirFiles.Values.Where(match).Select(x => x.FileIndex).ToList();

        public Entry GetEntry(ushort index) => dirFiles[index];

        public uint GetFileSize(ushort index) => dirFiles[index].FileSize;

        public void ForceDeleteEntry(ushort index) => dirFiles.Remove(index);

        public static bool IsFileReadable(Entry entry) => (entry.GeneralFlags & 0x80) != 0;

        public static bool IsFileArchived(Entry entry) => (entry.GeneralFlags & 0x10) != 0;

        /// <summary>
        /// The general flags as letters: Read, Write, Erase, Archive, append (P) and Crypto, or a
        /// dash for each one not set.
        /// </summary>
        public static string ParseFlags(byte generalFlags) =>
            new string("RWEAPC".Select((letter, i) => (generalFlags & (0x80 >> i)) != 0 ? letter : '-').ToArray());
    }

    /// <summary>
    /// The host side of an ANT-FS session. It is opened on a channel of an ANT_Device, which the
    /// stand-in never gives, so nothing here is reached.
    /// </summary>
    public class ANTFS_HostChannel : IDisposable
    {
        /// <summary>
        /// The numbers are the library's: the program tests 6 (timeout) and 9 (authentication
        /// rejected) by number.
        /// </summary>
        public enum Response : byte
        {
            None = 0,
            OK,
            InitPass,
            SerialFail,
            ConnectPass,
            ConnectionLost,
            Timeout,
            AuthenticatePass,
            AuthenticateFail,
            AuthenticateReject,
            AuthenticationRejected,
            DisconnectPass,
            CancelDone,
            DownloadPass,
            DownloadFail,
            DownloadFileNotReadable,
            DownloadInvalidIndex,
            DownloadNotReady,
            DownloadReject,
            DownloadCRCRejected,
            UploadPass,
            UploadFail,
            UploadFileNotWriteable,
            UploadInsufficientSpace,
            UploadInvalidIndex,
            UploadReject,
            ErasePass,
            EraseFail,
            ManualTransferPass,
            ManualTransferTransmitFail,
            ManualTransferResponseFail,

            // The names of the library's earlier releases.
            RESPONSE_INIT_PASS,
            RESPONSE_SERIAL_FAIL,
            RESPONSE_CANCELED_BY_USB_CHANNEL,
            RESPONSE_SEARCH_STOPPED_NEW_DEVICE,
            RESPONSE_DISCONNECT,
            RESPONSE_AUTH_SUCCESS,
            RESPONSE_AUTH_REJECT,
            RESPONSE_AUTH_FAIL,
            RESPONSE_DOWNLOAD_PASS,
            RESPONSE_UPLOAD_PASS,
            RESPONSE_ERASE_PASS,
            RESPONSE_TRANSFER_DATA,
            RESPONSE_TRANSFER_COMPLETE,
            RESPONSE_TRANSFER_ERASE_COMPLETE,
            RESPONSE_TRANSFER_USB_TX_DWN,
            RESPONSE_TRANSFER_USB_RX_UP,
            RESPONSE_TRANSFER_ERROR_NO_DATA,
            RESPONSE_TRANSFER_ERROR_HOST_REQUEST_BUSY,
            RESPONSE_TRANSFER_ERROR_NOT_DOWNLOADABLE,
            RESPONSE_TRANSFER_ERROR_NOT_UPLOADABLE,
            RESPONSE_TRANSFER_ERROR_DOWNLOAD_REQUEST_INVALID,
            RESPONSE_TRANSFER_ERROR_DOWNLOAD_NO_MATCHING_DATA_TYPE,
            RESPONSE_TRANSFER_ERROR_DOWNLOAD_INDEX_INVALID,
            RESPONSE_TRANSFER_ERROR_DOWNLOAD_DATA_TYPE_INVALID,
            RESPONSE_TRANSFER_ERROR_ERASE_INDEX_NOT_ERASABLE,
            RESPONSE_TRANSFER_ERROR_UPLOAD_DATA,
            RESPONSE_TRANSFER_ERROR_UPLOAD_CRC_MISMATCH,
            RESPONSE_TRANSFER_ERROR_UPLOAD_LENGTH_ZERO,
            RESPONSE_TRANSFER_ERROR_UPLOAD_LENGTH_NOT_MOD4,
            RESPONSE_TRANSFER_ERROR_UPLOAD_TO_NON_UPLOADABLE_OFFSET
        }

        /// <summary>
        /// The session's layer, in order: a connection holds LINK, then AUTHENTICATION, then
        /// TRANSPORT.
        /// </summary>
        public enum State : byte
        {
            OFF,
            IDLE,
            SEARCHING,
            LINK,
            AUTHENTICATION,
            TRANSPORT
        }

        public enum BeaconAntFsState : byte
        {
            ANTFS_BEACON_AUTHENTICATION_BUSY
        }

        public delegate void ResponseHandler(Response response);

        public event ResponseHandler OnResponse;

        public ANTFS_HostChannel(ANT_Channel channel) => throw new ANT_Exception("No ANT USB device found.");

        public byte[] GetTransferData() => null;

        public byte[] GetAuthResponse() => null;

        public void ClearSearchDeviceList() { }

        public void AddSearchDevice(ref ANTFS_DeviceParameters deviceMask, ref ANTFS_DeviceParameters deviceParameters) { }

        public void ClearBlackoutList() { }

        public void Blackout(uint deviceId, ushort manufacturerId, ushort deviceType, ushort duration) { }

        public void SetProximitySearch(byte searchThreshold) { }

        public void GetCurrentConfig(ref ANTFS_ConfigParameters configParameters) { }

        public bool SetCurrentConfig(ref ANTFS_ConfigParameters configParameters) => false;

        public void EnablePing(bool enable) { }

        public State GetStatus() => State.OFF;

        public BeaconAntFsState GetConnectedDeviceBeaconAntfsState() => BeaconAntFsState.ANTFS_BEACON_AUTHENTICATION_BUSY;

        public TransferStatus GetDownloadStatus() => null;

        public TransferStatus GetUploadStatus() => null;

        public void SearchForDevice() { }

        public ANTFS_SearchResults GetFoundDeviceParameters() => null;

        public void Authenticate(AuthenticationType authType, string authString, uint timeout) { }

        public void Authenticate(AuthenticationType authType, byte[] authBytes, uint timeout) { }

        public void Download(ushort fileIndex, uint offset, uint maxSize) { }

        public void Upload(ushort fileIndex, byte[] uploadData) { }

        public void EraseData(ushort fileIndex) { }

        public void ManualTransfer(ushort fileIndex, uint offset, uint length, byte[] data) { }

        public void Cancel() { }

        public void Disconnect(ushort blackoutTime, byte disconnectType, byte undiscoverableTimeDuration, byte undiscoverableAppSpecificDuration) { }

        public void Dispose() { }
    }
}
