#pragma warning disable 1591 // missing XML doc

namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using DataTypes;
    using global::ANT_Managed_Library;
    using global::ANT_Managed_Library.ANTFS;
    using NLog;
    using Omt.Util;
    using FitDataTypeEntry = DataTypes.FitDataTypeEntry;
    using AntPassKeys = global::DeviceManagement.Ant.AntPassKeys;
    using AntResponse = global::DeviceManagement.Ant.AntResponse;
    using AntResponseException = global::DeviceManagement.Ant.AntResponseException;
    using SearchDevice = global::DeviceManagement.Ant.AntSearchDevice;

    public class AntManager : IAntManager
    {
        /// <summary>
        /// The default timeout to use with Ant responses.
        /// </summary>
        public const int DefaultTimeout = 8000; // ms

        private static readonly TimeSpan DefaultPingTimeout = TimeSpan.FromMinutes(15);

        private const string FirmwarePath = "firmware";

        private const int SearchTimeout = 61000; // ms

        /// <summary>
        /// The time the device will wait for the device to reply when it is not connected yet.
        /// </summary>
        private const int BackgroundSearchTimeout = 3600000; // ms

        private const int DirectoryListingTimeout = 120000; // ms

        private const int PairingTimeout = 30000;

        private const int AcquireHostTimeout = 10000; // ms

        private const int AuthTimeout = 30000; // ms

        private const int MaxTimeout = 18000000; // ms

        private const int DefaultDisconnectTimeout = 5000; // ms

        private const int CommandPipeTimeout = 30000; // ms

        private const ushort CommandPipeID = 0xFFFE;

        private const byte SetTimeID = 3;

        private const byte CreateFileID = 4;

        private const byte FactoryResetID = 0x8;

        private const byte SendProtobufID = 11;

        private const byte RequestProtobufID = 12;

        private const int DeviceDstSupport = 14;

        private const int MaxAuthAttempts = 3;

        private const int MaxDownloadAttempts = 3;

        private const string DefaultClientName = "Dorleren Updater";

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        // This is static so it is shared between instances.
        private static int s_numAuthenticateRejects = 0;

        private static readonly HashSet<ANTFS_HostChannel.Response> UploadCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_UPLOAD_DATA,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_UPLOAD_CRC_MISMATCH,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_UPLOAD_TO_NON_UPLOADABLE_OFFSET,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_UPLOAD_LENGTH_ZERO,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_UPLOAD_LENGTH_NOT_MOD4,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> DownloadCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_NO_DATA,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_DOWNLOAD_INDEX_INVALID,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_DOWNLOAD_DATA_TYPE_INVALID,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_DOWNLOAD_NO_MATCHING_DATA_TYPE,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_DOWNLOAD_REQUEST_INVALID,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_HOST_REQUEST_BUSY,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> EraseCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERASE_COMPLETE,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_ERASE_INDEX_NOT_ERASABLE,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> AuthCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_AUTH_SUCCESS,
            ANTFS_HostChannel.Response.RESPONSE_AUTH_FAIL,
            ANTFS_HostChannel.Response.RESPONSE_AUTH_REJECT,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> ConnectCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_SEARCH_STOPPED_NEW_DEVICE,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> DisconnectCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_DISCONNECT,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> CancelCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> InitCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_INIT_PASS,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> TransferCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_DATA,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_NOT_UPLOADABLE,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_NOT_DOWNLOADABLE,
            ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_RX_UP,
            ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL,
            ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL
        };

        public event EventHandler<DeviceEventArgs> KnownAntDeviceHasNewData;

        public event EventHandler<AntStickEventArgs> AntStickStatusChanged;

        public enum AntProtobufId : uint
        {
            /// <summary>
            /// Command Pipe Service Id to be used for WiFi In requests.
            /// </summary>
            WifiOut = 1,

            /// <summary>
            /// Command Pipe Service Id to be used for WiFi Out responses.
            /// </summary>
            WifiIn = 2,

            /// <summary>
            /// Command Pipe Service Id to be used for WiFi Validation.
            /// </summary>
            WifiValidation = 3,
        }

        /// <summary>
        /// Gets the ANT stick status.
        /// </summary>
        public AntStickStatus AntStickStatus
        {
            get
            {
                return m_antStickStatus;
            }

            private set
            {
                // An event is raised only when the status actually changes. Setting the same
                // status again does nothing.
                if (this.m_antStickStatus != value)
                {
                    this.m_antStickStatus = value;
                    // Listeners are notified on a thread-pool task, so they never run while the
                    // ANT lock is held, and notifications may arrive out of order.
                    Task.Factory.StartNew(() => NotifyAntStickStatusChanged(value));
                }
            }
        }

        private readonly object m_antHostLock = new object();

        private readonly HashSet<IDeviceIdentifier> m_whitelist =
            new HashSet<IDeviceIdentifier>(new UnitIDComparer());

        private readonly string m_appName;

        private readonly AntPassKeys m_passKeys;

        private AntStickStatus m_antStickStatus;

        private ANT_Device m_antHost;

        private ANTFS_HostChannel m_hostChannel;

        private CancellationTokenSource m_searchCanceller;

        private volatile bool m_pinging;

        private CancellationTokenSource m_pingCanceller;

        private string m_lockHolderDebug;

        public AntManager(string appName, string passKeyPath)
        {
            this.m_appName = appName;
            this.m_passKeys = new AntPassKeys(passKeyPath);
            // Only the stick's presence is checked here. The host is opened later, by the first
            // operation.
            UpdateAntStickConnectionStatus();
        }

        /// <summary>
        /// Sets the list of know devices whose identifiers will be used to
        /// make ANT connections using an active connection or the background search.
        /// </summary>
        /// <param name="whitelist">The new whitelist of devices.</param>
        /// <returns>A value indicating whether or not the whitelist changed.</returns>
        public bool SetWhitelist(IEnumerable<IDeviceIdentifier> whitelist)
        {
            whitelist = whitelist ?? Enumerable.Empty<IDeviceIdentifier>();
            // The copy is compared by unit ID only, so entries that share a unit ID collapse into
            // one.
            var copy = new HashSet<IDeviceIdentifier>(whitelist, new UnitIDComparer());
            bool changed;
            lock (this.m_whitelist)
            {
                changed = !this.m_whitelist.SetEquals(copy);
                if (changed)
                {
                    this.m_whitelist.Clear();
                    foreach (var ident in copy)
                    {
                        this.m_whitelist.Add(ident);
                    }
                }
            }

            if (changed)
            {
                // A new whitelist restarts the background search so it takes effect. An unchanged
                // whitelist leaves the running search as it is.
                StartBackgroundTask();
            }

            return changed;
        }

        /// <summary>
        /// Searches for ANT devices using a whitelist of devices and a blacklist of devices.
        /// </summary>
        /// <param name="whitelist">The whitelist to use in the search.</param>
        /// <param name="blacklist">The blacklist use in the search.</param>
        /// <param name="cts">An optional token source that can be used to cancel the operation.</param>
        /// <returns>Search results if a match is found. Otherwise the search results instance is null.</returns>
        /// <exception cref="IOException">A problem occurred.</exception>
        /// <remarks>
        /// If the whitelist is not provided then public devices will be searched.
        /// </remarks>
        public ANTFS_SearchResults SearchForDevices(IEnumerable<IDeviceIdentifier> whitelist, IEnumerable<IDeviceIdentifier> blacklist, CancellationTokenSource cts)
        {
            BeginAntOperation();
            try
            {
                // The channel is reset before an interactive search so that no earlier link or
                // search state carries over.
                ResetChannel();

                IEnumerable<SearchDevice> searchDevices;
                // A null whitelist searches using two patterns; an empty but non-null whitelist
                // searches for nothing.
                if (whitelist == null)
                {
                    var searchDevice = new SearchDevice(0, 2, 0);
                    var wildcard = new SearchDevice(0, 1, 0);
                    searchDevices = new[] { searchDevice, wildcard };
                }
                else
                {
                    searchDevices = whitelist.Select(x => new SearchDevice(x.UnitID, x.ManufacturerID, x.DeviceType));
                }

                return this.IdleToConnectSearch(searchDevices, blacklist, SearchTimeout, cts);
            }
            catch (ANT_Exception e)
            {
                throw new IOException("Failed to search for pairable ANT devices.", e);
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Determines whether a will need to authenticate pair before communicating with an ANT device that has 
        /// the specified characteristics.
        /// </summary>
        /// <param name="deviceParameters">
        /// The characteristics of the device that will be communicated with.
        /// </param>
        /// <returns>A value indicating whether pairing will be needed when communicating with the device.</returns>
        public bool NeedsPairing(ANTFS_DeviceParameters deviceParameters)
        {
            // Pass-through devices never need pairing. Otherwise pairing is only needed when
            // neither a stored key nor factory pairing data is available.
            if ((AuthenticationType)deviceParameters.AuthenticationType == AuthenticationType.PASS_THROUGH)
            {
                return false;
            }

            if (m_passKeys.ContainsPassKey(deviceParameters.DeviceID))
            {
                return false;
            }

            if (HasFactorySavedPairingInfo(deviceParameters.DeviceID))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Turns on or off ping. If an operation is in progress before this is called then
        /// the current operation will continue.
        /// </summary>
        /// <param name="enable">A value indicating whether or not to enable ping.</param>
        /// <param name="timeout">If <paramref name="enable"/> is not true then this paramter is ignored. Otherwise this paramter indicates the number of minutes ping should be enabled for. If timeout is zero or negative then <see cref="DefaultPingTimeout"/> minutes is used. This helps prevent a forgetful client from keeping a device awake for an extended period of time.</param>
        /// <exception cref="IOException">A problem occured.</exception>
        public void KeepAlive(bool enable, TimeSpan timeout)
        {
            // Calling with the state already in effect does nothing. Re-enabling does not extend
            // the timeout of a ping that is already running.
            if (this.m_pinging == enable)
            {
                Logger.Info("Ignoring call to EnablePing. Ping is already set to {0}.", enable);
                return;
            }

            try
            {
                if (enable)
                {
                    EnablePing(timeout);
                }
                else
                {
                    DisablePing();
                }
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to set keep alive.", e));
            }
        }

        public void UpdateAntStickConnectionStatus()
        {
            if (ANT_Managed_Library.ANT_Common.getNumDetectedUSBDevices() > 0)
            {
                // Presence of a stick only moves the status up from not-detected or not-connected.
                // Connected and InUse are left unchanged.
                if (AntStickStatus == AntStickStatus.Disconnected || AntStickStatus == AntStickStatus.Unknown)
                {
                    this.AntStickStatus = AntStickStatus.ConnectedUnknown;
                }
            }
            else
            {
                this.AntStickStatus = AntStickStatus.Disconnected;
            }
        }

        /// <summary>
        /// Downloads a device's directory listing.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <returns>The directory listing response packet.</returns>
        /// <seealso cref="SearchForDevices"/>
        internal AntResponse DownloadDirectory(uint deviceID)
        {
            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var waiter = new ChannelWaiter(this.m_hostChannel, DownloadCodes);
                // Index 0 is the directory, and it gets its own longer timeout of 120 s.
                this.m_hostChannel.Download(0, 0, 0);
                return waiter.Wait(DirectoryListingTimeout);
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to download directory listing.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Downloads a file from a device.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <param name="fileIndex">The index of the file to download.</param>
        /// <returns>The download response packet.</returns>
        /// <seealso cref="SearchForDevices"/>
        internal AntResponse Download(uint deviceID, ushort fileIndex)
        {
            this.BeginAntOperation();
            try
            {
                // Command ID 0 and busy timeout 0 mean a plain file download with no busy polling.
                // MaxTimeout is 5 hours.
                return this.Download(deviceID, fileIndex, 0, MaxTimeout);
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception($"Failed to download file at index {fileIndex}.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Gets the status of the active download.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <returns>The download status.</returns>
        internal TransferStatus GetDownloadStatus(uint deviceID)
        {
            // These status getters do not take the ANT lock, so they can be polled while a
            // transfer holds it. They return null before any channel exists.
            if (this.m_hostChannel == null)
            {
                return null;
            }

            try
            {
                return this.m_hostChannel.GetDownloadStatus();
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to get download status.", e, deviceID));
            }
        }

        /// <summary>
        /// Used to upload a file to an ANT device.
        /// </summary>
        /// <param name="deviceID">The device's ANT ID.</param>
        /// <param name="fileIndex">The index of the file on the device.</param>
        /// <param name="destPath">The destination path that will be uploaded to.</param>
        /// <param name="srcArray">An array in memory to upload from.</param>
        /// <returns>The status of the upload.</returns>
        internal AntResponse Upload(uint deviceID, ushort fileIndex, string destPath, byte[] srcArray)
        {
            if (srcArray == null)
            {
                throw new ArgumentNullException(nameof(srcArray));
            }

            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var waiter = new ChannelWaiter(this.m_hostChannel, UploadCodes);
                this.m_hostChannel.Upload(fileIndex, srcArray);
                var result = waiter.Wait(MaxTimeout);
                
                var typeSubtype = GetTypeSubType(destPath);
                // After firmware is sent, the channel is dropped because the device goes on to
                // install it.
                if (result.Code == ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN && typeSubtype.Type == 1)
                {
                    // Unplug all the ANT received and transmit until the firmware has been installed
                    // there is a timeout applied if the receiver fails to return after firmware has
                    // been sent
                    DisconnectChannel();
                }
                return result;
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception($"Failed to upload file to index {fileIndex}.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Gets the current upload status.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <returns>The current upload status.</returns>
        internal TransferStatus GetUploadStatus(uint deviceID)
        {
            if (this.m_hostChannel == null)
            {
                return null;
            }

            try
            {
                return this.m_hostChannel.GetUploadStatus();
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to get upload status.", e, deviceID));
            }
        }

        /// <summary>
        /// Creates a file on the device.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <param name="destPath">The path of where the file will go.</param>
        /// <param name="fileSize">The max file size.</param>
        /// <param name="dir">The device's directory which is used to see if the file already exists.</param>
        /// <returns>The file index of the created file.</returns>
        internal ushort CreateFile(uint deviceID, string destPath, uint fileSize, ANTFS_Directory dir)
        {
            this.BeginAntOperation();
            try
            {
                var typeSubtype = GetTypeSubType(destPath);
                // 255 marks a path that could not be mapped to a directory.
                if (typeSubtype.Type == 255 || typeSubtype.Subtype == 255)
                {
                    var message = $"Destination path {destPath} refers to an unknown directory.";
                    Logger.Warn(message);
                    throw new DirectoryNotFoundException(message);
                }

                // Firmware is only allowed one index, so an existing entry is reused without
                // creating a new one.
                if (typeSubtype.Type == 1 && dir != null)
                {
                    var typeSubtypes = dir.GetIndexes(x => x.FileDataType == typeSubtype.Type && x.FileSubType == typeSubtype.Subtype);
                    if (typeSubtypes != null && typeSubtypes.Any())
                    {
                        // Firmware can only ever have a single index, so we can just use the first one when we find one
                        return typeSubtypes.First();
                    }
                }

                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);

                var packet = GetCreateFilePacket(fileSize, typeSubtype);

                var waiter = new ChannelWaiter(this.m_hostChannel, UploadCodes);
                this.m_hostChannel.Upload(CommandPipeID, packet);
                var response = waiter.Wait(DefaultTimeout);
                // Creating a file takes two steps: upload the command, then download the reply. A
                // failure at either step throws.
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN)
                {
                    throw new AntResponseException(AntLog.Response("Error during upload stage of file upload.", response, deviceID), response.Code);
                }

                waiter = new ChannelWaiter(this.m_hostChannel, DownloadCodes, CreateFileID);
                this.m_hostChannel.Download(CommandPipeID, 0, 0);
                response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE)
                {
                    throw new AntResponseException(AntLog.Response("Error during download stage of file upload.", response, deviceID), response.Code);
                }

                // The new file's index is read as a little-endian ushort from bytes 12 and 13 of
                // the reply.
                return BitConverter.ToUInt16(response.TransferData, 12);
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception($"Failed to create file at path {destPath}.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Erases a file on a device.
        /// </summary>
        /// <param name="deviceID">The ANT device ID.</param>
        /// <param name="fileIndex">The index of the file to erase.</param>
        /// <returns>The erase status.</returns>
        internal AntResponse Erase(uint deviceID, ushort fileIndex)
        {
            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var waiter = new ChannelWaiter(this.m_hostChannel, EraseCodes);
                this.m_hostChannel.EraseData(fileIndex);
                return waiter.Wait(DefaultTimeout);
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception($"Failed to erease file at index {fileIndex}.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Authenticates a device. A device that is trusted will be authenticated at auth layer zero.
        /// Otherwise it will be auth layer 7. It is not guaranteed that auth layer 7 is reachable.
        /// The end state is the last state transitioned to.
        /// </summary>
        /// <param name="deviceID">Authentication occurs on a single ANT channel. [Input]</param>
        /// <param name="clientName">The device will display this to the user if pairing is needed. Clients should use their long name. [Input]</param>
        /// <returns>A value indicating whether or not authentication was successful..</returns>
        /// <exception cref="IOException">Thrown if an exception occurs.</exception>
        internal bool AuthenticateDevice(uint deviceID, string clientName)
        {
            this.BeginAntOperation();
            try
            {
                // If the channel is already at transport with this device, authentication is
                // skipped.
                if (this.m_hostChannel.GetStatus() >= ANTFS_HostChannel.State.TRANSPORT)
                {
                    var result = this.m_hostChannel.GetFoundDeviceParameters();
                    if (result != null && result.DeviceParameters.DeviceID == deviceID)
                    {
                        // we're already open and connected to the proper device
                        return true;
                    }
                }

                this.GoAuthLayer(ANTFS_HostChannel.State.AUTHENTICATION, deviceID);
                var searchResult = this.m_hostChannel.GetFoundDeviceParameters();
                if (searchResult == null)
                {
                    throw new IOException("Could not determine found device parameters.");
                }
                var authType = (AuthenticationType)searchResult.DeviceParameters.AuthenticationType;
                // Pairing is enabled here, unlike the implicit authentication in GoAuthLayer.
                return this.AuthenticateRetry(deviceID, authType, true, clientName).Code == ANTFS_HostChannel.Response.RESPONSE_AUTH_SUCCESS;
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to authenticate device.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        /// <summary>
        /// Factory resets an ANT device.
        /// </summary>
        /// <param name="deviceID">The device's ANT ID.</param>
        internal void FactoryReset(uint deviceID)
        {
            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var waiter = new ChannelWaiter(this.m_hostChannel, UploadCodes);
                // The factory reset command is the command ID followed by seven zero bytes.
                var packet = new byte[] { FactoryResetID, 0, 0, 0, 0, 0, 0, 0 };
                this.m_hostChannel.Upload(CommandPipeID, packet);
                var response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN)
                {
                    throw new AntResponseException(AntLog.Response("Error during upload stage of factory reset command.", response, deviceID), response.Code);
                }

                waiter = new ChannelWaiter(this.m_hostChannel, DownloadCodes, FactoryResetID);
                this.m_hostChannel.Download(CommandPipeID, 0, 0);
                response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE)
                {
                    throw new AntResponseException(AntLog.Response("Error during download stage of factory reset command.", response, deviceID), response.Code);
                }

                if (response.TransferData == null || response.TransferData.Count() < 7)
                {
                    var message = $"Error during download stage of factory reset command. Unexpected response packet. [Device: {deviceID}]";
                    Logger.Warn(message);
                    throw new IOException(message);
                }

                // Byte 6 of the reply is the status, and anything other than 0 is treated as
                // failure.
                if (response.TransferData[6] != 0)
                {
                    throw new IOException(AntLog.CommandPipeResponse("Error occurred performing factory reset.", response, deviceID));
                }

                // After a reset the channel is dropped, because the session belongs to the old
                // device state.
                DisconnectChannel();
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception("Failed to factory reset device.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        internal byte[] RequestProtobuf(uint deviceID, AntProtobufId antProtobufId)
        {
            Logger.Trace(
                "Requesting Protobuf from ANT device. [Device: {0}] [AntProtobufId={1}]",
                deviceID,
                antProtobufId);
            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var result = this.SendCommand(
                    RequestProtobufID,
                    (uint)antProtobufId,
                    deviceID,
                    null,
                    CommandPipeTimeout);

                return result;
            }
            catch (ANT_Exception e)
            {
                throw new IOException(AntLog.Exception($"Failed to request protobuf with id {antProtobufId}.", e, deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        internal byte[] SendProtobuf(AntProtobufId antProtobufId, uint deviceID, byte[] data)
        {
            // Empty data is rejected up front, so a send always carries a payload.
            if (data == null || data.Length == 0)
            {
                throw new ArgumentException("data can not be empty");
            }

            Logger.Trace(
                "Sending ProtoBuf to ANT device. [Device: {0}] [AntProtobufId={1}]",
                deviceID,
                antProtobufId);
            this.BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var result = this.SendCommand(SendProtobufID, (uint)antProtobufId, deviceID, data);
                
                return result;
            }
            catch (ANT_Exception e)
            {
                throw new IOException(
                    AntLog.Exception(
                        $"Failed to send proto pipeline command to device. [AntProtobufId={antProtobufId}]",
                        e,
                        deviceID));
            }
            finally
            {
                this.EndAntOperation();
            }

        }

        internal byte[] ManualTransfer(uint deviceID, byte[] data, uint timeout)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            BeginAntOperation();
            try
            {
                this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);
                var waiter = new ChannelWaiter(this.m_hostChannel, TransferCodes);
                // 0xFFFF is the index passed for a manual transfer, and the full data length is
                // sent.
                this.m_hostChannel.ManualTransfer(0xFFFF, 0, (uint)data.Length, data);
                var resp = waiter.Wait(timeout);
                if (resp.Code == ANTFS_HostChannel.Response.RESPONSE_TRANSFER_DATA)
                {
                    return resp.TransferData;
                }

                throw new AntResponseException($"Manual Transfer failed for device {deviceID}", resp.Code);
            }
            catch (AntConnectionFailedException e)
            {
                Logger.Error($"Manual Transfer failed for device {deviceID}", e);
                // Bridge code 6 means a connection failure, and code 9 (below) means
                // authentication was rejected. Callers depend on these exact values.
                throw new global::RenbeDex.AntBridgeException(6, e.Message, e);
            }
            catch (AuthIOException e)
            {
                Logger.Error($"Manual Transfer failed for device {deviceID}", e);
                throw new global::RenbeDex.AntBridgeException(9, e.Message, e);
            }
            catch (ANT_Exception e)
            {
                var message = $"Manual transfer failed for device {deviceID}";
                Logger.Error(message, e);
                throw new IOException(AntLog.Exception(message, e, deviceID));
            }
            catch (Exception e)
            {
                Logger.Error($"Manual transfer failed for device {deviceID}", e);
                throw;
            }
            finally
            {
                EndAntOperation();
            }
        }

        /// <summary>
        /// Instructs the ANT layer to go through the open network layer and be able to communicate
        /// at the desired auth layer. The desired auth layer is reached by authenticating and changing
        /// baud rates, if applicable.
        /// </summary>
        /// <param name="desiredState">
        /// The state to be in when the method exits. Must be in the auth layer.
        /// </param>
        /// <param name="desiredDeviceID">The device ID that the layer should be searching for.</param>
        /// <exception cref="InvalidOperationException">Provided state is not valid.</exception>
        /// <exception cref="IOException">An expected auth layer could not be reached.</exception>
        private void GoAuthLayer(ANTFS_HostChannel.State desiredState, uint desiredDeviceID)
        {
            // Only auth-layer targets are valid. Lower states cannot be requested because the
            // method only moves the channel forward and cancels back down to the target.
            if (desiredState < ANTFS_HostChannel.State.AUTHENTICATION)
            {
                throw new InvalidOperationException($"Desired host channel state {desiredState.AsEnum()} is not in the auth layer.");
            }

            this.Init();

            Logger.Debug("Attempting to transition ANT channel from {0} to {1}.", this.m_hostChannel.GetStatus().AsEnum(), desiredState.AsEnum());

            if (desiredState >= ANTFS_HostChannel.State.AUTHENTICATION)
            {
                var result = this.m_hostChannel.GetFoundDeviceParameters();
                // A channel found for a different device is disconnected first. This happens
                // before the status check at the end of this block, so that check then sees a
                // state below authentication and reconnects to the requested device.
                if (result != null && result.DeviceParameters.DeviceID != desiredDeviceID)
                {
                    // we're already open and connected to another device
                    this.DisconnectChannel();
                }
                else if (desiredState == ANTFS_HostChannel.State.AUTHENTICATION && this.m_hostChannel.GetStatus() == ANTFS_HostChannel.State.TRANSPORT)
                {
                    // Sometimes ANT isn't able to come back from transport. I have no idea why. I have noticed
                    // that something as simple as unplugging/plugging in the device will cause ANT to 
                    // transition back to authentication. So, doing a reset seems to do this. Hopefully
                    // this won't resolve any future unknown race conditions.
                    this.ResetChannel();
                }

                // This covers a fresh channel, a disconnected channel and a reset channel alike.
                // All of them are brought back up by searching for the requested device only.
                if (this.m_hostChannel.GetStatus() < ANTFS_HostChannel.State.AUTHENTICATION)
                {
                    this.IdleToConnect(desiredDeviceID);
                }
            }

            // Transport needs authentication. The auth type is taken from what the found device
            // advertised.
            if (desiredState >= ANTFS_HostChannel.State.TRANSPORT && this.m_hostChannel.GetStatus() < ANTFS_HostChannel.State.TRANSPORT)
            {
                var result = this.m_hostChannel.GetFoundDeviceParameters();
                if (result == null)
                {
                    throw new IOException("Could not determine found device parameters.");
                }

                var authType = (AuthenticationType)result.DeviceParameters.AuthenticationType;
                this.ConnectToTransport(desiredDeviceID, authType);
            }

            // If the channel ended up above the requested state, for example at transport when
            // authentication was asked for, cancelling steps it back down.
            if (this.m_hostChannel.GetStatus() > desiredState)
            {
                this.CancelChannel();
            }

            // A state mismatch is only logged, not thrown. Callers carry on and rely on the later
            // command failing.
            if (this.m_hostChannel.GetStatus() != desiredState)
            {
                Logger.Warn("Failed to transition channel from {0} to {1}.", this.m_hostChannel.GetStatus().AsEnum(), desiredState.AsEnum());
            }
        }

        /// <summary>
        /// Should be called before interacting with the ANT device. Will set up the device and channel.
        /// </summary>
        /// <exception cref="IOException">Thrown if an exception occurs.</exception>
        private void BeginAntOperation()
        {
            // Any pending or running background search is cancelled before waiting for the lock.
            // This lets a search that holds the lock give it up sooner.
            if (this.m_searchCanceller != null && !this.m_searchCanceller.IsCancellationRequested)
            {
                // A synchronous ANT operation has been performed so don't start a search.
                this.m_searchCanceller.Cancel();
            }

            // The caller's name is recorded for lock-timeout messages and debug logs. It comes
            // from the stack, so it depends on this method being called directly by the operation.
            var callerName = new StackFrame(1).GetMethod().Name;
            var process = this.m_appName;
            // Waits at most AcquireHostTimeout (10 s) for the host lock. The lock is a Monitor, so
            // it is re-entrant on the thread that already holds it.
            if (!Monitor.TryEnter(this.m_antHostLock, AcquireHostTimeout))
            {
                var devId = "None";
                try
                {
                    // The holder's device ID is read only for the message. An ANT failure while
                    // reading it leaves the value "None".
                    if (this.m_hostChannel != null && this.m_hostChannel.GetFoundDeviceParameters() != null)
                    {
                        var deviceParams = this.m_hostChannel.GetFoundDeviceParameters().DeviceParameters;
                        devId = deviceParams.DeviceID.ToString(CultureInfo.InvariantCulture);
                    }
                }
                catch (ANT_Exception)
                {
                    // Do nothing
                }

                var message = $"{callerName} method in {process} process timed out. Could not acquire ANT host. ANT host is currently held by {this.m_lockHolderDebug}. (Device: {devId}).";
                Logger.Warn(message);
                throw new IOException(message);
            }

            try
            {
                this.m_lockHolderDebug = callerName;
                Logger.Debug("{0} method from {1} process acquired ANT host.", callerName, process);
                this.Init();
            }
            catch (Exception e)
            {
                this.EndAntOperation();
                throw new IOException(!string.IsNullOrWhiteSpace(e.Message) ? e.Message : "Failed to Init ANT device / host channel", e);
            }
        }

        /// <summary>
        /// Should be called when the ANT device is no longer needed after <see cref="BeginAntOperation"/> has been called.
        /// </summary>
        private void EndAntOperation()
        {
            this.m_lockHolderDebug = null;

            // Monitor.Exit throws SynchronizationLockException if this thread does not hold the
            // lock. That means every EndAntOperation must follow a BeginAntOperation that
            // succeeded.
            Monitor.Exit(this.m_antHostLock);
            var stackFrame = new StackFrame(1);
            Logger.Debug("{0} method from {1} process released ANT host.", stackFrame.GetMethod().Name, this.m_appName);
            // Every operation that completes schedules a new background search. The search starts
            // only after the default 5 s delay, and is skipped while pinging.
            this.StartBackgroundTask();
        }

        /// <summary>
        /// Starts a background <see cref="Task"/> that will look for a <see cref="KnownAntDeviceHasNewData"/>.
        /// </summary>
        /// <param name="delay">The milliseconds to delay before starting the search.</param>
        private void StartBackgroundTask(int delay = DefaultDisconnectTimeout)
        {
            if (this.m_pinging)
            {
                Logger.Debug("Not starting background search because ping is enabled.");
                return;
            }

            // Only one background search is kept: the previous one is cancelled and replaced by
            // the new token source.
            if (m_searchCanceller != null && !m_searchCanceller.IsCancellationRequested)
            {
                m_searchCanceller.Cancel();
            }

            var cts = new CancellationTokenSource();
            m_searchCanceller = cts;

            Task.Factory.StartNew(
                () =>
                {
                    // The delay is cut short if the token is cancelled, and the throw on the next
                    // line then stops the search from starting.
                    WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }, delay); // 5 seconds to let the other operation build up a chunk; don't search if the other operation was cancelled
                    cts.Token.ThrowIfCancellationRequested();
                    SearchForDevicesWithNewData(cts);
                },
                cts.Token)
                .ContinueWith(
                    t =>
                    {
                        if (t.IsCanceled)
                        {
                            Logger.Trace("ANT background task cancelled.");
                        }

                        if (t.IsFaulted)
                        {
                            Logger.Debug("ANT background task faulted: Exception {0}", t.Exception);
                        }
                    },
                    TaskContinuationOptions.NotOnRanToCompletion);
        }

        /// <summary>
        /// Continuously looks for ANT devices with data to download. If a device is found then <see cref="KnownAntDeviceHasNewData"/> is raised.
        /// </summary>
        /// <param name="cts">The token used to cancel the search.</param>
        private void SearchForDevicesWithNewData(CancellationTokenSource cts)
        {
            // We have no whitelist so we can skip this whole thing.
            lock (this.m_whitelist)
            {
                // With an empty whitelist there is nothing to wait for, so the task ends without
                // searching.
                if (!this.m_whitelist.Any())
                {
                    return;
                }
            }

            ANTFS_SearchResults searchResult = null;
            IEnumerable<SearchDevice> searchDevices;

            lock (this.m_whitelist)
            {
                // The devices are copied to a list while the lock is held, so later changes to the
                // whitelist cannot affect a search that is already running.
                searchDevices = this.m_whitelist.Select(x => new SearchDevice(x.UnitID, x.ManufacturerID, x.DeviceType, newDataBit: true)).ToList();
            }

            while (!cts.Token.IsCancellationRequested)
            {
                Logger.Debug("Starting background ANT search: {0}", string.Join(", ", searchDevices.Select(x => x.DeviceParams.DeviceID)));
                // Don't block if we don't get the lock.
                if (!Monitor.TryEnter(this.m_antHostLock, 0))
                {
                    Logger.Debug("Another ANT operation has acquired the ANT lock. Aborting background search.");
                    return;
                }

                try
                {
                    // Disconnecting drops any link left from an earlier operation before the
                    // channel is reused for searching.
                    this.DisconnectChannel();
                    WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }, TimeSpan.FromSeconds(5)); // Give the other process a chance to call BeginAntOperation
                    cts.Token.ThrowIfCancellationRequested();
                    if (this.m_hostChannel == null)
                    {
                        this.Init();
                    }

                    // Only look within close range for both efficiency to help the other process using the ANT stick 
                    // and so priority is given to the device plugged in (that presumeably the end user is paying more 
                    // attentions to).
                    this.m_hostChannel.SetProximitySearch(6);

                    // The token is passed in so that a BeginAntOperation call can stop this long
                    // search, which can run for up to an hour, and take the lock.
                    searchResult = this.IdleToConnectSearch(searchDevices, null, BackgroundSearchTimeout, cts);
                    cts.Token.ThrowIfCancellationRequested();
                }
                catch (ANT_Exception e)
                {
                    AntLog.Exception("Failed to search for an ANT device with new data.", e);
                }
                catch (IOException e)
                {
                    Logger.Warn("Failed to search for an ANT device with new data. Exception: {0}", e);
                }
                finally
                {
                    // The lock is released before the event is raised, so a handler can start its
                    // own ANT operation without waiting.
                    Monitor.Exit(this.m_antHostLock);
                }

                if (searchResult != null)
                {
                    Logger.Debug("Found ANT device with new data");
                    var handler = this.KnownAntDeviceHasNewData;
                    if (handler != null)
                    {
                        // The handler runs on this background thread. StartBackgroundTask then
                        // replaces this search's canceller, and the return ends this loop.
                        handler(this, new DeviceEventArgs(searchResult.DeviceParameters.DeviceID));

                        // We don't want to keep searching until the device stops pinging so start the background task again.
                        this.StartBackgroundTask(15 * 1000); // wait 15 seconds to let the device finish waking up
                        return;
                    }

                    Logger.Info("No ANT background search event handlers registered.");
                }

                WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }, TimeSpan.FromSeconds(5)); // Don't hog the CPU
            }
        }

        /// <summary>
        /// Should only be called by <see cref="IdleToConnect"/> or from <see cref="SearchForDevices"/>. Not the public facing <see cref="SearchForDevices"/>.
        /// </summary>
        /// <param name="whitelist">
        /// The white list of devices to search for. Null is the same as an empty list and will only
        /// find public devices.
        /// </param>
        /// <param name="blacklist">The list of devices to not search for.</param>
        /// <param name="timeout">How long to wait for before timing out.</param>
        /// <param name="cts">Optional token that can be used to cancel the search.</param>
        /// <returns>Search results if a match is found. Otherwise null.</returns>
        private ANTFS_SearchResults IdleToConnectSearch(IEnumerable<SearchDevice> whitelist, IEnumerable<IDeviceIdentifier> blacklist, uint timeout, CancellationTokenSource cts = null)
        {
            whitelist = whitelist ?? Enumerable.Empty<SearchDevice>();
            // The list is only materialised when the caller passed a lazy sequence. This also
            // ensures the Select projection runs only once here.
            var devices = whitelist as IList<SearchDevice> ?? whitelist.ToList();

            // Make auth timeout a bit more user friendly (otherwise they'll be confused by a 2 minute delay).
            var config = new ANTFS_ConfigParameters();
            this.m_hostChannel.GetCurrentConfig(ref config);
            // The device's auth timeout is lowered to AuthTimeout (30 s). If the device refuses,
            // the current value is read back only so it can be logged.
            config.CfgAuthTimeout = AuthTimeout;
            if (!this.m_hostChannel.SetCurrentConfig(ref config))
            {
                this.m_hostChannel.GetCurrentConfig(ref config);
                Logger.Debug("\nFailed to set Authentication Timeout. Authentication Timeout remains {0}", config.CfgAuthTimeout);
            }

            this.m_hostChannel.ClearSearchDeviceList();
            foreach (var device in devices)
            {
                var deviceMask = device.DeviceMask;
                var deviceParams = device.DeviceParams;
                Logger.Trace("\nANT search mask\n---------------\n{0}", deviceMask);
                Logger.Trace("\nANT search parameters\n---------------------\n{0}", deviceParams);
                this.m_hostChannel.AddSearchDevice(ref deviceMask, ref deviceParams);
            }

            blacklist = blacklist ?? Enumerable.Empty<IDeviceIdentifier>();
            this.m_hostChannel.ClearBlackoutList();
            foreach (var device in blacklist)
            {
                // Any blacklist entry with a zero field is skipped rather than sent, because the
                // remaining fields would be incomplete.
                if (device.UnitID == 0 || device.ManufacturerID == 0 || device.DeviceType == 0)
                {
                    Logger.Warn("Skipping blackist item with device ID {0} because one or more of its properties were zero.", device.UnitID);
                    continue;
                }

                Logger.Debug("ANT search blacklisting Unit ID {0}, Device Type {1}, Manufacturer {2}", device.UnitID, device.DeviceType, device.ManufacturerID);
                // 0xFFFF is passed as the blackout duration for every entry.
                this.m_hostChannel.Blackout(device.UnitID, device.ManufacturerID, device.DeviceType, 0xFFFF);
            }

            // The waiter is created before SearchForDevice, so a response that arrives immediately
            // is not missed. Every waiter in this class follows the same order.
            var waiter = new ChannelWaiter(this.m_hostChannel, ConnectCodes);
            this.m_hostChannel.SearchForDevice();
            var result = waiter.Wait(timeout, cts);
            // A cancel, a serial failure or a timeout all count as "not found", and null is
            // returned.
            if (result.Code != ANTFS_HostChannel.Response.RESPONSE_SEARCH_STOPPED_NEW_DEVICE)
            {
                Logger.Debug("No matching ANT devices found.");
                return null;
            }

            return this.m_hostChannel.GetFoundDeviceParameters();
        }

        /// <summary>
        /// Initializes the ANT device and host channel.
        /// </summary>
        /// <exception cref="IOException">Thrown if an exception occurs.</exception>
        private void Init()
        {
            try
            {
                if (this.m_antHost == null)
                {
                    // A new host invalidates any old channel, so the channel is recreated below.
                    m_hostChannel = null;
                    if (ANT_Managed_Library.ANT_Common.getNumDetectedUSBDevices() == 0)
                    {
                        AntLog.LogProcesses();
                        throw new IOException("Failed to init ANT host. No ANT sticks detected.");
                    }

                    try
                    {
                        m_antHost = new ANT_Device();
                    }
                    catch (ANT_Exception e)
                    {
                        AntLog.LogProcesses();
                        AntLog.Exception("Failed to init ANT host. It is probably in use by another process.", e);
                        throw;
                    }

                    // The serial-error subscription is attached once, when the host is created,
                    // and ShutdownAntHost removes it.
                    this.m_antHost.serialError += this.AntHostOnSerialError;
                }

                if (this.m_antHost != null && this.m_hostChannel == null)
                {
                    try
                    {
                        AntLog.StartLibraryLogs();
                        var channel = m_antHost.getChannel(0);
                        this.m_hostChannel = new ANTFS_HostChannel(channel);
                    }
                    catch (ANT_Exception e)
                    {
                        AntLog.Exception("Failed to init host channel.", e);
                        throw;
                    }

                    this.m_hostChannel.OnResponse += this.HostChannelOnResponse;

                    // The waiter is registered just after the channel is created. A missing
                    // INIT_PASS is only logged, so Init still returns without an error.
                    var waiter = new ChannelWaiter(this.m_hostChannel, InitCodes);
                    var result = waiter.Wait(DefaultTimeout);
                    if (result.Code != ANTFS_HostChannel.Response.RESPONSE_INIT_PASS)
                    {
                        AntLog.Response("Did not receive InitPass from host channel.", result);
                    }
                }
            }
            finally
            {
                // Status reflects the outcome: Connected on success, InUse when a stick exists but
                // could not be opened, and NotDetected otherwise.
                if (this.m_antHost != null && this.m_hostChannel != null && AntStickStatus != AntStickStatus.Disconnected)
                {
                    this.AntStickStatus = AntStickStatus.ConnectedAvailable;
                }
                else
                {
                    this.AntStickStatus = ANT_Common.getNumDetectedUSBDevices() > 0 ? AntStickStatus.ConnectedUnavailable : AntStickStatus.Disconnected;
                }
            }
        }

        private void DisconnectChannel()
        {
            // With no channel present there is nothing to disconnect, so a fresh channel is
            // created instead.
            if (this.m_hostChannel == null)
            {
                this.Init();
                return;
            }

            // Cancelling first interrupts any operation in progress, so that Disconnect is
            // accepted.
            this.CancelChannel();
            if (this.m_hostChannel.GetStatus() >= ANTFS_HostChannel.State.LINK)
            {
                Logger.Debug("Disconnecting channel from link layer {0}", this.m_hostChannel.GetStatus().AsEnum());
                var waiter = new ChannelWaiter(this.m_hostChannel, DisconnectCodes);
                try
                {
                    this.m_hostChannel.Disconnect(0, 0x01, 0, 0);
                }
                catch (ANT_Exception e)
                {
                    Logger.Warn("ANT state: {0}", this.m_hostChannel.GetStatus().AsEnum());
                    Logger.Warn("Failed to disconnect. Exception: {0}", e);
                    // A disconnect that fails is logged and ignored, and the caller continues with
                    // whatever state the channel is in.
                    return;
                }

                var response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_DISCONNECT)
                {
                    Logger.Warn("Failed to disconnect channel.");
                    return;
                }

                Logger.Debug("Succesfully disconnected from device. Link layer is now {0}.", this.m_hostChannel.GetStatus().AsEnum());
            }
        }

        private void ResetChannel()
        {
            if (this.m_hostChannel != null)
            {
                // Disposing and recreating the channel is how it gets back to a known state, which
                // here counts as a full reset.
                this.m_hostChannel.Dispose();
                this.m_hostChannel = null;
            }

            this.Init();
        }

        /// <summary>
        /// Takes the host channel from the link layer to the authentication layer.
        /// </summary>
        /// <param name="deviceID">The device to connect to.</param>
        /// <param name="authType">
        /// The methode of authentication that will need to happen in order for the transport layer to be open.
        /// </param>
        /// <exception cref="IOException">Thrown if anything occurs preventing the channel moving to auth layer.</exception>
        private void ConnectToTransport(uint deviceID, AuthenticationType authType)
        {
            var response = this.AuthenticateRetry(deviceID, authType, false, null);
            // A reject is thrown as AuthIOException so callers can tell it apart. ManualTransfer,
            // for example, maps it to bridge code 9.
            if (response.Code == ANTFS_HostChannel.Response.RESPONSE_AUTH_REJECT)
            {
                throw new AuthIOException(AntLog.Response("Authentication was rejected.", response, deviceID), deviceID);
            }

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_AUTH_SUCCESS)
            {
                throw new AntResponseException(AntLog.Response("Authentication Failed.", response, deviceID), response.Code);
            }
        }

        /// <summary>
        /// Sends search commands to the ANT device until it is in the link layer.
        /// </summary>
        /// <param name="deviceID">The device to connect to.</param>
        /// <exception cref="IOException">Thrown if the channel could not transition to the link layer or if another exception occurs.</exception>
        private void IdleToConnect(uint deviceID)
        {
            Logger.Debug("Attempting to open host channel to device {0}.", deviceID);
            var whitelist = new List<SearchDevice> { new SearchDevice(deviceID, 0, 0) };
            var results = this.IdleToConnectSearch(whitelist, null, SearchTimeout);
            if (results == null)
            {
                throw new AntConnectionFailedException($"Could not connect to ANT device {deviceID}.");
            }

            // The search whitelist holds only this ID, so a different found ID means the
            // connection went wrong.
            if (results.DeviceParameters.DeviceID != deviceID)
            {
                var message = $"ANT device {deviceID} did not connect to expected device.";
                Logger.Warn(message);
                throw new IOException(message);
            }
        }

        /// <summary>
        /// Authenticates with the current device. This method may be called multiple times in
        /// attempts to authenticate. However, prointing needs to be disbled if using pass through
        /// because the device won't display the client name. Without client name ANT might go
        /// into pairing mode.
        /// </summary>
        /// <param name="deviceID">The ANT device's ID.</param>
        /// <param name="authType">The description of the authentication that will happen.</param>
        /// <param name="enablePair">Whether or not pairing is enabled for the current operation.</param>
        /// <param name="clientName">The client name to display if pairing is needed.</param>
        /// <returns>The state of the host channel after authentication.</returns>
        /// <exception cref="IOException">Thrown if an exception occurs.</exception>
        private AntResponse DoAuthenticate(uint deviceID, AuthenticationType authType, bool enablePair, string clientName)
        {
            clientName = clientName ?? DefaultClientName;

            var passKey = this.m_passKeys.GetPassKey(deviceID);

            // A stored passkey takes priority. The factory-derived key is only used when nothing
            // is stored for this device.
            if (passKey == null)
            {
                if (HasFactorySavedPairingInfo(deviceID))
                {
                    passKey = ComputeFactoryPairedDevicePasskey(deviceID);
                }

                // When pairing is not allowed and no key exists, only pass-through can still
                // proceed. Passkey-only throws AuthIOException, which callers map separately, and
                // any other type throws IOException.
                if (passKey == null && !enablePair)
                {
                    if (authType == AuthenticationType.PASSKEY_ONLY)
                    {
                        throw new AuthIOException("Passkey is required but not found.", deviceID);
                    }

                    if (authType != AuthenticationType.PASS_THROUGH)
                    {
                        throw new IOException("Could not authenticate. Pairing is disabled at this time.");
                    }
                }
            }

            AntResponse response;

            var waiter = new ChannelWaiter(this.m_hostChannel, AuthCodes);
            if (authType == AuthenticationType.PASS_THROUGH)
            {
                Logger.Debug("Attempting to authenticate with ANT Device using pass-through.");
                this.m_hostChannel.Authenticate(AuthenticationType.PASS_THROUGH, clientName, PairingTimeout);
                response = waiter.Wait(PairingTimeout);
            }
            else if (authType == AuthenticationType.PAIRING_ONLY || passKey == null)
            {
                Logger.Debug("Attempting to authenticate with ANT device using pairing.");
                this.m_hostChannel.Authenticate(AuthenticationType.PAIRING_ONLY, clientName, PairingTimeout);
                response = waiter.Wait(PairingTimeout);
            }
            else
            {
                Logger.Debug("Attempting to authenticate with ANT device using passkey.");
                this.m_hostChannel.Authenticate(AuthenticationType.PASSKEY_ONLY, passKey, PairingTimeout);
                response = waiter.Wait(PairingTimeout);
            }

            switch (response.Code)
            {
                case ANTFS_HostChannel.Response.RESPONSE_AUTH_SUCCESS:
                    Logger.Debug("Device {0} passed auth.", deviceID);
                    Logger.Debug("Setting ping to {0}.", this.m_pinging);
                    // Reapplies the current ping setting after each successful authentication, so
                    // the channel follows the KeepAlive state.
                    this.m_hostChannel.EnablePing(this.m_pinging);

                    // The channel may be pairing only, but this function happens for pass through auth that will return a pass key
                    if (response.AuthData != null && response.AuthData.Length > 0)
                    {
                        // When pairing, the device will return a 8-byte auth response that contains the pass key
                        var data = (byte[])response.AuthData.Clone();
                        this.m_passKeys.SetPassKey(deviceID, data);
                    }

                    // The time is set after every successful authentication. SetTime returns
                    // without doing anything unless the channel has reached transport.
                    this.SetTime();

                    return response;
                case ANTFS_HostChannel.Response.RESPONSE_AUTH_FAIL:
                    Logger.Info("Device {0} failed auth.", deviceID);
                    break;
                case ANTFS_HostChannel.Response.RESPONSE_AUTH_REJECT:
                    Logger.Info("Device {0} rejected auth. Pairing is probably disabled.", deviceID);
                    // This counter is static and shared by every device and every instance, so
                    // rejects from different devices add up toward the same threshold of 3. That
                    // means the passkey that gets cleared belongs to whichever device causes the
                    // third reject.
                    if (++s_numAuthenticateRejects >= 3)
                    {
                        Logger.Info("Device {0} rejected auth 3 times, deleting passkey.", deviceID);
                        this.m_passKeys.ClearPassKey(deviceID);
                        s_numAuthenticateRejects = 0;
                    }

                    break;
                default:
                    Logger.Info("Device {0} received unexpected response during auth.", response.Code);
                    break;
            }

            return response;
        }

        /// <summary>
        /// Authenticates a device and re-attempts authentication if authentication failed due to pairing
        /// issues or auth block issues. The retry mechanism is to work around an issue where the device
        /// doesn't always authenticate the first time (even when the passkeys match).
        /// </summary>
        /// <param name="deviceID">The device to authenticate with.</param>
        /// <param name="authType">The type of authentication to use.</param>
        /// <param name="enablePair">Whether pairing is enabled for this operation.</param>
        /// <param name="clientName">
        /// If pairing is used, the device will ask the user to verify the connection with this client name.
        /// </param>
        /// <returns>The result of the authentication operation.</returns>
        private AntResponse AuthenticateRetry(uint deviceID, AuthenticationType authType, bool enablePair, string clientName)
        {
            // The loop always runs at least once, so this default value is never returned.
            AntResponse response = default(AntResponse);

            // apparently after a certain event (unplug/restart app/replug in device) the device disables pairing for the current session
            for (int i = 0; i < MaxAuthAttempts; i++)
            {
                response = DoAuthenticate(deviceID, authType, enablePair, clientName);
                // Both fail and reject are retried, up to MaxAuthAttempts calls in total. After
                // the last attempt the final failing response is returned, not thrown.
                if (response.Code == ANTFS_HostChannel.Response.RESPONSE_AUTH_FAIL || response.Code == ANTFS_HostChannel.Response.RESPONSE_AUTH_REJECT)
                {
                    // probably our pairing key was wrong so try to pair again (even though we may not have been programmed to pair)
                    continue;
                }

                return response;
            }

            return response;
        }

        private void SetTime()
        {
            if (this.m_hostChannel == null)
            {
                return;
            }

            if (this.m_hostChannel.GetStatus() < ANTFS_HostChannel.State.TRANSPORT)
            {
                return;
            }

            var searchResult = this.m_hostChannel.GetFoundDeviceParameters();

            var deviceId = searchResult?.DeviceParameters.DeviceID;

            // Devices whose manufacturer ID is 2 never get their time set. When no search result
            // is present, the time is still sent, with a null device ID that is only used for
            // logging.
            if (searchResult != null && searchResult.DeviceParameters.ManufacturerID == 2)
            {
                return;
            }

            var packet = BuildAntTimeSequence(deviceId);
            var isSuccess = SendTimeToDevice(deviceId, packet, out var supportsDst);

            if (isSuccess && supportsDst)
            {
                var dstInfo = this.GetDaylightSavingsAdjustment();
                if (dstInfo != null)
                {
                    Logger.Debug(
                        $"Setting DST on ANT device {deviceId} to (Dorleren time start => end) {dstInfo.StartTime} " +
                        $"=> {dstInfo.EndTime} with a 15-minute increment time zone offset of {dstInfo.Adjustment}.");

                    packet = this.BuildAntTimeSequence(deviceId, dstInfo);
                    SendTimeToDevice(deviceId, packet, out _);
                }
            }
        }

        private bool SendTimeToDevice(uint? deviceId, byte[] packet, out bool supportsDst)
        {
            supportsDst = false;
            try
            {
                var waiter = new ChannelWaiter(this.m_hostChannel, UploadCodes);
                this.m_hostChannel.Upload(CommandPipeID, packet);
                var response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN)
                {
                    AntLog.Response("Failed to set time.", response, deviceId);
                    return false;
                }

                waiter = new ChannelWaiter(this.m_hostChannel, DownloadCodes, SetTimeID);
                this.m_hostChannel.Download(CommandPipeID, 0, 0);
                response = waiter.Wait(DefaultTimeout);
                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE)
                {
                    AntLog.Response("Failed to set time.", response, deviceId);
                    return false;
                }

                // Verify if response data includes information about DST support
                if (response.TransferData.Length >= 15) // status byte + up to 14 bytes (implicit if set time)
                {
                    // Reads the DST-support flag from byte 14 of the reply. BitConverter.ToBoolean
                    // treats any non-zero byte as true.
                    supportsDst = BitConverter.ToBoolean(response.TransferData, DeviceDstSupport);
                }

                return true;
            }
            catch (ANT_Exception e)
            {
                AntLog.Exception("Failed to set time.", e, deviceId);
                return false;
            }
        }

        private byte[] BuildAntTimeSequence(uint? deviceId, DstInfo dstInfo = null)
        {
            var time = DateTime.Now;
            var dorlerenTime = time.GetDorlerenTime();
            // Convert.ToUInt32 throws OverflowException if the seconds value is negative or too
            // large, and it rounds rather than truncating.
            var timestamp = Convert.ToUInt32(dorlerenTime.TotalSeconds);
            var utcOffset = TimeZone.CurrentTimeZone.GetUtcOffset(time);
            // The offset is counted in 15-minute steps. For example, UTC+5:30 is 330 / 15 = 22,
            // and UTC-8 is -32. Convert.ToSByte rounds any offset that is not a multiple of 15
            // minutes.
            var tzOffset = Convert.ToSByte(utcOffset.TotalMinutes / 15);

            Logger.Debug(
                "Setting time on ANT device {0} to {1} with a 15-minute increment time zone offset of {2}.",
                deviceId,
                time,
                tzOffset);

            // The packet layout is command, two sequence bytes, a relative flag, a 4-byte
            // timestamp, 4 millisecond bytes, a clock flag and the tz offset. That is 13 bytes,
            // followed by either 2 zero bytes or the DST block of 1 + 1 + 4 + 4 bytes.
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(SetTimeID); // Command ID
                writer.Write(new byte[] { 0, 0 }); // Sequence number
                writer.Write((byte)0); // Set time not relative
                writer.Write(timestamp); // In Dorleren Time
                writer.Write(new byte[4]); // millis, undocumented, we set to zero for now.
                writer.Write((byte)0x80); // Enable UTC clock
                writer.Write(tzOffset);
                if (dstInfo != null)
                {
                    writer.Write((byte)0x01); // DST enable
                    writer.Write(dstInfo.Adjustment);
                    writer.Write(dstInfo.StartTime);
                    writer.Write(dstInfo.EndTime);
                }
                else
                {
                    // Without DST info the packet ends with two zero bytes, which leave the DST
                    // fields inactive.
                    writer.Write(new byte[2]); // Active DST info
                }
                
                return stream.ToArray();
            }
        }

        private bool HasFactorySavedPairingInfo(uint deviceID)
        {
            try
            {
                return this.m_antHost.getFactorySavedPairingInfo().Any(x => deviceID == x.DeviceId);
            }
            catch (ANT_Exception e)
            {
                AntLog.Exception("Failed retrieving factory saved pairing info.", e, deviceID);
            }

            return false;
        }

        private byte[] ComputeFactoryPairedDevicePasskey(uint deviceID)
        {
            // Builds the 64-bit key from two XOR-salted copies of the device ID: the first salted
            // value fills the high 32 bits and the second fills the low 32 bits. Addition acts
            // here as a bitwise OR because the low half is a 32-bit value and never carries into
            // the high half.
            var saltedDeviceId = ((ulong)(deviceID ^ 0x7D04FCDB) << 32) + (deviceID ^ 0x42AF7186);
            var passKey = new byte[8];
            int j = 0;
            // Writes the key least significant byte first, so passKey[0] is the low byte of the
            // second salted value and passKey[7] is the high byte of the first salted value.
            for (int i = 0; i < 64; i += 8)
            {
                passKey[j++] = (byte)((saltedDeviceId >> i) & 0xFF);
            }

            return passKey;
        }

        /// <summary>
        /// Enables ping.
        /// </summary>
        /// <param name="timeout">If <paramref name="timeout"/> is zero or negative then <see cref="DefaultPingTimeout"/> minutes is used instead.</param>
        private void EnablePing(TimeSpan timeout)
        {
            this.Init();
            this.m_pinging = true;
            this.m_hostChannel.EnablePing(true);

            // Zero is the same as default(TimeSpan). Negative values are replaced as well, so
            // CancelAfter never receives a negative timeout.
            if (timeout <= TimeSpan.Zero || timeout == default(TimeSpan))
            {
                timeout = DefaultPingTimeout;
            }

            // We don't want to start a background search when the background task ends
            if (m_searchCanceller != null)
            {
                m_searchCanceller.Cancel();
            }

            if (this.m_pingCanceller != null && !this.m_pingCanceller.IsCancellationRequested)
            {
                Logger.Warn("Starting ping task when a ping task is already active. This should not happen.");
                this.m_pingCanceller.Cancel();
            }

            var cts = new CancellationTokenSource();
            this.m_pingCanceller = cts;
            // Ping stops by itself after the timeout, which limits how long a device can be kept
            // awake.
            this.m_pingCanceller.CancelAfter(timeout);

            Task.Factory.StartNew(
                () =>
                    {
                        while (!cts.IsCancellationRequested)
                        {
                            WaitHandle.WaitAny(new[] { cts.Token.WaitHandle }, TimeSpan.FromSeconds(5)); // Not a true CPU sleep, but good enough for this situation.
                            this.LogPingStatus();
                        }
                    },
                this.m_pingCanceller.Token).ContinueWith(
                    task =>
                    {
                        this.m_pinging = false;
                        if (this.m_hostChannel != null)
                        {
                            this.m_hostChannel.EnablePing(false);
                        }

                        StartBackgroundTask();
                    });
        }

        private void DisablePing()
        {
            if (this.m_pingCanceller != null)
            {
                // Disabling only cancels the token. The continuation above does the actual
                // shutdown work.
                this.m_pingCanceller.Cancel();
            }
        }

        /// <summary>
        /// Called to interrupt (force fail) whatever operation the channel is performing.
        /// </summary>
        /// <exception cref="IOException">Thrown if an exception occurs.</exception>
        private void CancelChannel()
        {
            var waiter = new ChannelWaiter(this.m_hostChannel, CancelCodes);
            this.m_hostChannel.Cancel();
            var response = waiter.Wait(DefaultTimeout);

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_CANCELED_BY_USB_CHANNEL)
            {
                Logger.Warn("Failed to cancel host channel.");
            }
        }

        private void HostChannelOnResponse(ANTFS_HostChannel.Response response)
        {
            if (response == ANTFS_HostChannel.Response.RESPONSE_SERIAL_FAIL)
            {
                Logger.Info("Serial fail response on host channel received");
                // Shutdown runs on its own task because it needs the ANT lock, and this callback
                // may be raised while an operation holds that lock.
                Task.Factory.StartNew(this.ShutdownAntHost);
            }
        }

        private void AntHostOnSerialError(ANT_Device sender, ANT_Device.serialErrorCode error, bool isCritical)
        {
            if (error == ANT_Device.serialErrorCode.SERIAL_FAIL)
            {
                Logger.Info("Serial error detected");
                Task.Factory.StartNew(this.ShutdownAntHost);
            }
        }

        private void ShutdownAntHost()
        {
            // Shutdown takes the lock so it does not tear down the channel in the middle of an
            // operation. The next Init then recreates everything.
            this.BeginAntOperation();
            try
            {
                if (this.m_hostChannel != null)
                {
                    // The handler is unsubscribed before Dispose, so a final SERIAL_FAIL during
                    // disposal does not schedule a second shutdown.
                    this.m_hostChannel.OnResponse -= this.HostChannelOnResponse;
                    try
                    {
                        this.m_hostChannel.Dispose();
                    }
                    catch (ANT_Exception e)
                    {
                        AntLog.Exception("Failed to dispose host channel.", e);
                    }

                    this.m_hostChannel = null;
                }

                if (this.m_antHost != null)
                {
                    Logger.Info("Unsubscribing from the serial error message");
                    this.m_antHost.serialError -= this.AntHostOnSerialError;
                    try
                    {
                        Logger.Info("Shutting down ant host instance");
                        ANT_Device.shutdownDeviceInstance(ref this.m_antHost);
                    }
                    catch (ANT_Exception e)
                    {
                        AntLog.Exception("Failed to shutdown ANT device (ANT stick).", e);
                    }
                    catch (ThreadAbortException)
                    {
                        Logger.Info("Shutdown got thread aborted");
                    }
                    
                    Logger.Info("Nulling out the ant host");
                    this.m_antHost = null;

                    Logger.Info("Completed tear down of ant host");
                }
            }
            finally
            {
                this.EndAntOperation();
            }
        }

        private void LogPingStatus()
        {
            if (!this.m_pinging)
            {
                Logger.Debug("ANT ping has been disabled.");
                return;
            }

            if (this.m_hostChannel == null)
            {
                Logger.Debug("ANT ping is enabled, but will have no effect. The host channel is null.");
                return;
            }

            if (this.m_pinging)
            {
                var channelStatus = this.m_hostChannel.GetStatus();
                if (channelStatus > ANTFS_HostChannel.State.AUTHENTICATION)
                {
                    Logger.Debug("ANT ping is enabled.");
                }
                else
                {
                    Logger.Debug("ANT ping is enabled, but will have no effect. The current channel's link layer of {0} does not support ping.", channelStatus.AsEnum());
                }
            }
            else
            {
                Logger.Debug("ANT ping has been disabled.");
            }
        }

        private void NotifyAntStickStatusChanged(AntStickStatus status)
        {
            var handler = AntStickStatusChanged;
            if (handler != null)
            {
                handler(this, new AntStickEventArgs(status));
            }
        }

        private AntResponse Download(uint deviceID, ushort fileIndex, byte commandId, uint timeout, uint busyTimeout = 0)
        {
            this.GoAuthLayer(ANTFS_HostChannel.State.TRANSPORT, deviceID);

            // The delay timer starts before the busy loop, so busyTimeout sets an overall limit
            // rather than a per-poll limit.
            var waitSignal = Task.Delay(TimeSpan.FromMilliseconds(busyTimeout));
            if (busyTimeout > 0)
            {
                ANTFS_HostChannel.BeaconAntFsState status;
                bool firstPass = true;

                // The beacon is polled every 100 ms while the device reports authentication-busy.
                // The first check runs without sleeping.
                do
                {
                    if (!firstPass)
                    {
                        Thread.Sleep(TimeSpan.FromMilliseconds(100));
                    }
                    else
                    {
                        firstPass = false;
                    }

                } while ((status = m_hostChannel.GetConnectedDeviceBeaconAntfsState()) == ANTFS_HostChannel.BeaconAntFsState.ANTFS_BEACON_AUTHENTICATION_BUSY && !waitSignal.IsCompleted);

                // If the device is still busy when time runs out, the download is not attempted.
                if (status == ANTFS_HostChannel.BeaconAntFsState.ANTFS_BEACON_AUTHENTICATION_BUSY)
                {
                    throw new IOException("Request timed out because device was busy.");
                }
            }

            AntResponse response = default(AntResponse);

            // Up to MaxDownloadAttempts (3) tries, retrying only on no-data or host-busy
            // responses. The last response is returned even if it is one of those.
            for (int i = 0; i < MaxDownloadAttempts; i++)
            {
                var waiter = new ChannelWaiter(this.m_hostChannel, DownloadCodes, commandId);
                this.m_hostChannel.Download(fileIndex, 0, 0);
                response = waiter.Wait(timeout);

                if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_NO_DATA &&
                    response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_ERROR_HOST_REQUEST_BUSY)
                {
                    break;
                }
            }

            return response;
        }

        private byte[] SendCommand(byte commandId, uint paramId, uint deviceID, byte[] additionalData, uint busyTimeout = 0)
        {
            // send command to command pipe
            byte[] packet;
            // The command packet is the command byte, three zero bytes, the 4-byte little-endian
            // parameter ID and then any payload. For example, a request with no payload is 8
            // bytes.
            using (var memoryStream = new MemoryStream())
            using (var binaryWriter = new BinaryWriter(memoryStream))
            {
                binaryWriter.Write(commandId); // Command ID
                binaryWriter.Write((byte)0); // Padding
                binaryWriter.Write((byte)0); // Padding
                binaryWriter.Write((byte)0); // Padding
                binaryWriter.Write(paramId);

                if (additionalData != null && additionalData.Length > 0)
                {
                    binaryWriter.Write(additionalData);
                }

                packet = memoryStream.ToArray();
            }

            var waiter = new ChannelWaiter(m_hostChannel, UploadCodes);
            this.m_hostChannel.Upload(CommandPipeID, packet);
            AntResponse response = waiter.Wait(DefaultTimeout);

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_USB_TX_DWN)
            {
                throw new AntResponseException(
                    AntLog.Response(
                        $"Error during upload stage while sending a command. Unexpected response packet. [CommandId={commandId}]",
                        response,
                        deviceID),
                    response.Code);
            }

            // Sits in a separate method to handle ANT device busy. When busy we need to try again 
            // and the device will finish the job and them give the result back when we try again.
            response = this.Download(deviceID, CommandPipeID, commandId, DefaultTimeout, busyTimeout); 

            if (response.Code != ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE)
            {
                throw new AntResponseException(
                    AntLog.Response(
                        $"Error during download stage while the command response. Unexpected response packet. [CommandId={commandId}]",
                        response,
                        deviceID),
                    response.Code);
            }

            return response.TransferData;
        }

        private DstInfo GetDaylightSavingsAdjustment()
        {
            var date = DateTime.Now;
            foreach (var adjustmentRule in TimeZoneInfo.Local.GetAdjustmentRules())
            {
                if (adjustmentRule.DateStart < date && adjustmentRule.DateEnd > date)
                {
                    var dstStart = GetTransitionDate(adjustmentRule.DaylightTransitionStart);
                    var dstEnd = GetTransitionDate(adjustmentRule.DaylightTransitionEnd);

                    // The DST delta is sent in 15-minute steps, the same unit as the time zone
                    // offset. For example, a 60-minute delta becomes 4.
                    sbyte utcOffset = (sbyte)((int)adjustmentRule.DaylightDelta.TotalMinutes / 15);
                    uint startTime = Convert.ToUInt32(dstStart.GetDorlerenTime().TotalSeconds);
                    uint endTime = Convert.ToUInt32(dstEnd.GetDorlerenTime().TotalSeconds);

                    // Offset ending time relative to shift in native time
                    endTime -= (uint)adjustmentRule.DaylightDelta.TotalSeconds;

                    return new DstInfo(utcOffset, startTime, endTime);
                }
            }

            return null;
        }

        private DateTime GetTransitionDate(TimeZoneInfo.TransitionTime transition)
        {
            var date = DateTime.Now;
            // If the transition month is already past this year, the next year is used, so both
            // dates refer to the next upcoming transition. A month equal to the current month
            // still uses this year, even if that transition day has already gone by.
            var year = date.Month <= transition.Month ? date.Year : date.Year + 1;
            if (transition.IsFixedDateRule)
            {
                return new DateTime(year, transition.Month, transition.Day, transition.TimeOfDay.Hour, transition.TimeOfDay.Minute, transition.TimeOfDay.Second);
            }
            else
            {
                var culture = CultureInfo.CurrentCulture.Calendar;
                // This is the first day of the rule's week. Week 1 gives day 1, and week 2 gives
                // day 8.
                int firstDayOfWeek = ((transition.Week) * 7) - 6;
                int dayOfWeekFirst = (int)culture.GetDayOfWeek(new DateTime(year, transition.Month, 1));
                int day;
                int diff = (int)transition.DayOfWeek;
                // Moves forward from the first day of that week to the requested weekday. For
                // example, suppose the month starts on a Friday (5), the rule wants Sunday (0),
                // and it is week 2. Then day = 8 + (7 - 5 + 0) = 10.
                if (dayOfWeekFirst <= diff)
                {
                    day = firstDayOfWeek + (diff - dayOfWeekFirst);
                }
                else
                {
                    day = firstDayOfWeek + (7 - dayOfWeekFirst + diff);
                }

                // Week 5 means the last such weekday of the month. When week 5 overshoots the
                // month's length, step back one week to stay inside it.
                if (day > culture.GetDaysInMonth(year, transition.Month))
                {
                    day = day - 7;
                }

                return new DateTime(year, transition.Month, day, transition.TimeOfDay.Hour, transition.TimeOfDay.Minute, transition.TimeOfDay.Second);
            }
        }

        /// <summary>
        /// Takes the directory listing and returns a collection of indicies corresponding to the proper directory/filename.
        /// </summary>
        /// <param name="directory">The directory received from the device.</param>
        /// <param name="path">
        /// The directory to search in. If the filename is present in the directory then it's index is returned.
        /// If null then all indices are returned.
        /// If the path is not recognized then no indices are returned.
        /// </param>
        /// <returns>A list of matching file indices.</returns>
        internal static IEnumerable<ushort> FilterDirectory(ANTFS_Directory directory, string path)
        {
            if (directory == null)
            {
                Logger.Warn("Filtering null directory. Returning empty results.");
                return Enumerable.Empty<ushort>();
            }

            if (path == null)
            {
                Logger.Debug("Filtering directory with null path. Returning full directory.");
                return directory.GetAllIndexes();
            }

            var typeSubtype = GetTypeSubType(path);
            if (typeSubtype.Type == 255 || typeSubtype.Subtype == 255)
            {
                Logger.Debug("Invalid directory filter. Reurning empty results.");
                return Enumerable.Empty<ushort>();
            }

            return directory.GetIndexes(x => x.FileDataType == typeSubtype.Type && x.FileSubType == typeSubtype.Subtype);
        }

        private static TypeSubtype GetTypeSubType(string path)
        {
            var invalidResult = new TypeSubtype { Type = 255, Subtype = 255 };
            path = path ?? string.Empty;
            var parts = path.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            if (!parts.Any())
            {
                return invalidResult;
            }

            // The first path segment chooses the category, either a FIT data type name or the
            // firmware folder. A path that starts with a separator gives an empty first segment,
            // which matches neither.
            var firstPart = parts[0]; // without a forward slash trim on save this would be an empty string when parts is a single item
            var match = DataTypes.Constants.FitDataTypes.Values.FirstOrDefault(x => x.FitName == firstPart);
            if (match != null)
            {
                return new TypeSubtype
                {
                    Type = DataTypes.Constants.AntFSFitDataType,
                    Subtype = (byte)match.FitType
                };
            }

            if (firstPart != FirmwarePath)
            {
                return invalidResult;
            }

            // A firmware path must be firmware/<byte>, and the number there becomes the subtype,
            // for example firmware/3 gives subtype 3.
            if (parts.Length < 2 || !byte.TryParse(parts[1], out byte fileType))
            {
                return invalidResult;
            }

            return new TypeSubtype
            {
                Type = DataTypes.Constants.AntFSFirmwareType,
                Subtype = fileType
            };
        }

        #region Packet Builders

        private static byte[] GetCreateFilePacket(uint fileSize, TypeSubtype ts)
        {
            using (var memoryStream = new MemoryStream())
            using (var binaryWriter = new BinaryWriter(memoryStream))
            {
                var identifierMask = (byte)0; // Always zero when writing fit files.
                // A zero subtype gets an identifier mask of 0xFF. Every other subtype gets 0.
                if (ts.Subtype == 0) // Firmware. Max size should always be greater than zero. That is not necessarily the case for firmware.
                {
                    identifierMask = 0xFF; // IsErasable = 0x80; ReadWriteStatus = 0x60; WriteOnlyStatus = 0x10; ReadOnlyStatus = 0x01
                }

                binaryWriter.Write((byte)CreateFileID); // Command ID
                binaryWriter.Write((byte)0); // Sequence Number
                binaryWriter.Write((byte)0); // Sequence Number
                binaryWriter.Write((byte)0); // Padding
                binaryWriter.Write(fileSize); // Max File Size
                binaryWriter.Write(ts.Type); // FIT Type
                binaryWriter.Write(ts.Subtype); // FIT Subtype
                binaryWriter.Write((ushort)0); // Reserved Bytes
                binaryWriter.Write((byte)0); // File flags
                binaryWriter.Write(identifierMask);
                // A ushort.MaxValue index leaves the choice of index to the device. The chosen
                // index comes back in the reply.
                binaryWriter.Write(ushort.MaxValue); // Index
                return memoryStream.ToArray();
            }
        }
        #endregion Packet Builders

        private class DstInfo
        {
            public sbyte Adjustment { get; }

            public uint StartTime { get; }

            public uint EndTime { get; }

            public DstInfo(sbyte adjustment, uint startTime, uint endTime)
            {
                this.Adjustment = adjustment;
                this.StartTime = startTime;
                this.EndTime = endTime;
            }
        }

        /// <summary>
        /// Compares devices based on their unit id.
        /// </summary>
        private class UnitIDComparer : IEqualityComparer<IDeviceIdentifier>
        {
            /// <summary>
            /// Equality is by unit ID only. Manufacturer and device type are ignored, both for the
            /// whitelist and for change detection.
            /// </summary>
            public bool Equals(IDeviceIdentifier x, IDeviceIdentifier y)
            {
                return x.UnitID == y.UnitID;
            }

            public int GetHashCode(IDeviceIdentifier obj)
            {
                return obj.UnitID.GetHashCode();
            }
        }

        private struct TypeSubtype
        {
            public byte Type;
            public byte Subtype;
        }
    }
}
#pragma warning restore 1591 // missing XML doc
