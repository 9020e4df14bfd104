/*
 * Wraps an ANT-FS host channel on the device's channel 0 and turns each asynchronous ANT-FS
 * command into a blocking call that returns one AntResponse. Each public command hands Send three
 * things: a lambda that starts the operation, the set of response codes that may end it, and a
 * timeout. Send subscribes to OnResponse, starts the command, and blocks until an accepted code
 * arrives, the timeout elapses or the caller's token fires. If no accepted code arrives, Send
 * issues a Cancel so the channel can take further commands, and reports Code None.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.Ant
{
    internal class AntHostChannel : IDisposable
    {
        private static readonly ILogger _logger = Log.CreateLogger<AntHostChannel>();

        /// <summary>
        /// Codes that end an upload wait; Send's handler ignores any code outside the set. Every
        /// set in this class includes CancelDone and SerialFail, so a cancel or a serial failure
        /// ends whichever command is waiting.
        /// </summary>
        private static readonly HashSet<ANTFS_HostChannel.Response> UploadCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.UploadPass,
            ANTFS_HostChannel.Response.UploadFail,
            ANTFS_HostChannel.Response.UploadFileNotWriteable,
            ANTFS_HostChannel.Response.UploadInsufficientSpace,
            ANTFS_HostChannel.Response.UploadInvalidIndex,
            ANTFS_HostChannel.Response.UploadReject,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        /// <summary>
        /// When Download is given a cmdId, only DownloadPass from this set can end the wait; the
        /// other codes here are then ignored.
        /// </summary>
        private static readonly HashSet<ANTFS_HostChannel.Response> DownloadCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.DownloadPass,
            ANTFS_HostChannel.Response.DownloadFail,
            ANTFS_HostChannel.Response.DownloadFileNotReadable,
            ANTFS_HostChannel.Response.DownloadInvalidIndex,
            ANTFS_HostChannel.Response.DownloadNotReady,
            ANTFS_HostChannel.Response.DownloadReject,
            ANTFS_HostChannel.Response.DownloadCRCRejected,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> EraseCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.ErasePass,
            ANTFS_HostChannel.Response.EraseFail,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> AuthCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.AuthenticatePass,
            ANTFS_HostChannel.Response.AuthenticateFail,
            ANTFS_HostChannel.Response.AuthenticateReject,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        /// <summary>
        /// Only ConnectPass counts as success, so a search that finds nothing ends by timeout and
        /// yields Code None.
        /// </summary>
        private static readonly HashSet<ANTFS_HostChannel.Response> ConnectCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.ConnectPass,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> DisconnectCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.DisconnectPass,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        /// <summary>
        /// Send compares against this instance by reference, so a failed Cancel does not trigger
        /// another Cancel and recurse.
        /// </summary>
        private static readonly HashSet<ANTFS_HostChannel.Response> CancelCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> InitCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.InitPass,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        private static readonly HashSet<ANTFS_HostChannel.Response> TransferCodes = new HashSet<ANTFS_HostChannel.Response>
        {
            ANTFS_HostChannel.Response.ManualTransferPass,
            ANTFS_HostChannel.Response.ManualTransferTransmitFail,
            ANTFS_HostChannel.Response.ManualTransferResponseFail,
            ANTFS_HostChannel.Response.ConnectionLost,
            ANTFS_HostChannel.Response.CancelDone,
            ANTFS_HostChannel.Response.SerialFail
        };

        /// <summary>
        /// Default wait in milliseconds (8 seconds) for commands whose callers give no timeout.
        /// </summary>
        private const int DefaultTimeout = 8000;
        
        // Authentication includes waiting for the user to accept on their watch. Wait for 30 seconds
        // to make sure the user has enough time to accept the request.
        private const int AuthTimeout = 30_000;

        public AntHostChannel(ANT_Device device)
        {
            var antChannel = device.getChannel(0);
            Channel = new ANTFS_HostChannel(antChannel);
        }

        public ANTFS_HostChannel Channel { get; }

        public void Dispose()
        {
            // Releases only the ANT-FS wrapper; the ANT_Device passed to the constructor is left
            // to its owner.
            Channel.Dispose();
        }

        public AntResponse Upload(FileIndex usFileIndex, byte[] uploadData, uint timeout = DefaultTimeout) =>
            Send(i => i.Upload((ushort)usFileIndex, uploadData), UploadCodes, timeout);

        /// <summary>
        /// A non-default cmdId makes Send accept only a matching DownloadPass, so a failure reply
        /// is not reported and the call then returns Code None after the full timeout.
        /// </summary>
        public AntResponse Download(FileIndex usFileIndex, CommandPipeMsg cmdId = default, uint timeout = DefaultTimeout) =>
            Send(i => i.Download((ushort)usFileIndex, 0, 0), DownloadCodes, timeout, cmdId: cmdId);

        public AntResponse EraseData(FileIndex usFileIndex) => 
            Send(i => i.EraseData((ushort)usFileIndex), EraseCodes, DefaultTimeout);

        /// <summary>
        /// Sends all of uploadData with its length as the size argument; a null array throws inside
        /// Send after the handler is attached, and the finally block still detaches it.
        /// </summary>
        public AntResponse ManualTransfer(FileIndex usFileIndex, byte[] uploadData, uint timeout) =>
            Send(i => i.ManualTransfer((ushort)usFileIndex, 0, (uint)uploadData.Length, uploadData), TransferCodes, timeout);

        /// <summary>
        /// The caller's token is linked with the timeout, so either ends the search; the cast
        /// truncates to whole milliseconds, e.g. 1.9 ms becomes 1.
        /// </summary>
        public AntResponse SearchForDevice(TimeSpan timeout, CancellationToken token) =>
            Send(i => i.SearchForDevice(), ConnectCodes, (uint)timeout.TotalMilliseconds, token);

        public AntResponse Cancel() => 
            Send(i => i.Cancel(), CancelCodes, DefaultTimeout);

        public AntResponse Disconnect() =>
            Send(i => i.Disconnect(0, 1, 0, 0), DisconnectCodes, DefaultTimeout);

        public AntResponse Authenticate(AuthenticationType authType, string authString)
        {
            _logger.LogDebug($@"Attempting to authenticate with ANT Device using {authType}.");
            // The same 30-second limit goes both to the library call and to Send's own wait.
            return Send(i => i.Authenticate(authType, authString, AuthTimeout), AuthCodes, AuthTimeout);
        }

        public AntResponse Authenticate(AuthenticationType authType, byte[] authBytes)
        {
            _logger.LogDebug($@"Attempting to authenticate with ANT Device using {authType}.");
            return Send(i => i.Authenticate(authType, authBytes, AuthTimeout), AuthCodes, AuthTimeout);
        }

        /// <summary>
        /// Starts nothing itself; it only waits up to DefaultTimeout for an InitPass raised by the
        /// channel, and on timeout falls through to Send's Cancel.
        /// </summary>
        public AntResponse Init() => 
            Send(_ => { }, InitCodes, DefaultTimeout);

        private AntResponse Send(
            Action<ANTFS_HostChannel> callback,
            ISet<ANTFS_HostChannel.Response> responses,
            uint timeout,
            CancellationToken token = default,
            CommandPipeMsg cmdId = default)
        {
            // Written by the event handler and read after the wait; null means no accepted
            // response arrived before the token fired.
            AntResponse? antResponse = null;

            var mres = new ManualResetEventSlim();

            using var timeoutTokenSource = new CancellationTokenSource(TimeSpan.FromMilliseconds(timeout));
            using var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                timeoutTokenSource.Token, token);

            // A timeout or caller cancellation releases the wait with antResponse still null,
            // which Send treats as failure.
            using var cancellationTokenRegistration = tokenSource.Token.Register(() => mres.Set());

            void AhOnResponse(ANTFS_HostChannel.Response code)
            {
                if (!responses.Contains(code))
                {
                    return;
                }

                // Transfer and auth data are read from the channel as soon as the accepted code
                // arrives.
                var response = new AntResponse
                {
                    Code = code,
                    TransferData = Channel.GetTransferData(),
                    AuthData = Channel.GetAuthResponse()
                };

                // With no cmdId, the first code in the set wins, whether it reports success or
                // failure.
                if (cmdId == default)
                {
                    antResponse = response;
                    mres.Set();
                }
                // This removes some randomness by checking that the right command response is received
                // from the watch as it is possible for the watch to send back incorrect responses e.g.
                // General_Command_Response for a previous command.
                else if (response.Code == ANTFS_HostChannel.Response.DownloadPass)
                {
                    // The length check keeps indexes 0 and 4 in range; a DownloadPass that fails
                    // the match is dropped and the wait continues.
                    if (response.TransferData?.Length >= 5 &&
                        response.TransferData[0] == 2 &&
                        response.TransferData[4] == (byte)cmdId)
                    {
                        antResponse = response;
                        mres.Set();
                    }
                }
            }

            // Subscribing before the callback runs means a response raised during the command call
            // itself is still seen.
            Channel.OnResponse += AhOnResponse;
            try
            {
                callback(Channel);
                // Blocks the calling thread until the handler or the token sets the event.
                mres.Wait();
                if (antResponse != null)
                {
                    return antResponse.Value;
                }

                // This prevents issues after any failed Send() commands. Without sending a cancel,
                // any additional calls to Send() will always return a Failed response as the response from the underlying library is always
                // a failure until a cancel has been sent.
                if (responses != CancelCodes && Cancel().Code != ANTFS_HostChannel.Response.CancelDone)
                {
                    _logger.LogWarning("Channel did not respond to a cancel command.");
                }

                // Reached on timeout or caller cancellation; None marks that no code from the
                // accepted set was received.
                _logger.LogDebug("ANTFS_HostChannel did not receive an accepted response.");
                return new AntResponse {Code = ANTFS_HostChannel.Response.None};
            }
            finally
            {
                // Detaching in finally stops this closure from handling later commands' responses,
                // even when the callback throws.
                Channel.OnResponse -= AhOnResponse;
            }
        }
    }
}
