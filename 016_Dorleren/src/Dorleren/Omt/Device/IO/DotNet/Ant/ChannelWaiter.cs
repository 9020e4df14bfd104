namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    using System.Collections.Generic;
    using System.Threading;
    using global::ANT_Managed_Library.ANTFS;
    using AntResponse = global::DeviceManagement.Ant.AntResponse;

    /// <summary>
    /// Waits for the host channel's answer to one command. Created before the command is sent, so
    /// an answer that comes back at once is not missed; answers with other codes are ignored. With
    /// a command id, a completed transfer counts only when its data answers that command.
    /// </summary>
    internal class ChannelWaiter
    {
        private readonly ANTFS_HostChannel m_channel;
        private readonly ISet<ANTFS_HostChannel.Response> m_codes;
        private readonly byte m_commandId;
        private readonly ManualResetEventSlim m_answered = new ManualResetEventSlim();
        private AntResponse m_response = new AntResponse { Code = ANTFS_HostChannel.Response.Timeout };

        public ChannelWaiter(ANTFS_HostChannel channel, ISet<ANTFS_HostChannel.Response> codes, byte commandId = 0)
        {
            m_channel = channel;
            m_codes = codes;
            m_commandId = commandId;
            m_channel.OnResponse += OnResponse;
        }

        /// <summary>
        /// The answer, or one with code Timeout when none comes in time or the wait is cancelled.
        /// </summary>
        public AntResponse Wait(uint timeout, CancellationTokenSource cts = null)
        {
            try
            {
                m_answered.Wait((int)timeout, cts?.Token ?? CancellationToken.None);
            }
            catch (System.OperationCanceledException)
            {
            }
            finally
            {
                m_channel.OnResponse -= OnResponse;
            }
            return m_response;
        }

        private void OnResponse(ANTFS_HostChannel.Response code)
        {
            if (!m_codes.Contains(code) || m_answered.IsSet)
            {
                return;
            }
            var response = new AntResponse { Code = code, TransferData = m_channel.GetTransferData(), AuthData = m_channel.GetAuthResponse() };
            // A command pipe answer holds 2 in byte 0 and the command id in byte 4.
            if (m_commandId != 0 && code == ANTFS_HostChannel.Response.RESPONSE_TRANSFER_COMPLETE &&
                !(response.TransferData?.Length >= 5 && response.TransferData[0] == 2 && response.TransferData[4] == m_commandId))
            {
                return;
            }
            m_response = response;
            m_answered.Set();
        }
    }
}
