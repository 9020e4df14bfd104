/*
 * Forwards manual transfers to the wrapped AntManager and translates two response failures. A
 * timeout or authentication-rejected AntResponseException is rethrown as an AntBridgeException
 * carrying the numeric response code, the message and the original exception as its inner
 * exception. Other response codes, and other exception types, reach the caller unchanged.
 */
using ANT_Managed_Library;
using ANT_Managed_Library.ANTFS;
using Dorleren.Omt.Util.Logging;
using RenbeDex;
using AntResponseException = DeviceManagement.Ant.AntResponseException;

namespace Dorleren.Omt.Device.IO.DotNet.Ant
{
    public class AntBridge : IAntBridge
    {
        #region Private Members

        private readonly AntManager m_antManager;

        #endregion

        #region Constructor

        public AntBridge(AntManager antManager)
        {
            m_antManager = antManager;
        }

        #endregion


        public byte[] ManualTransfer(uint deviceId, byte[] data, uint timeout)
        {
            try
            {
                return m_antManager.ManualTransfer(deviceId, data, timeout);
            }
            catch(AntResponseException exception)
            {
                if (exception.Code == ANTFS_HostChannel.Response.Timeout)
                {
                    throw new AntBridgeException((int)exception.Code, exception.Message, exception);
                }

                if (exception.Code == ANTFS_HostChannel.Response.AuthenticationRejected)
                {
                    throw new AntBridgeException((int)exception.Code, exception.Message, exception);
                }

                // The bare throw keeps the original stack trace for every response code not
                // translated above.
                throw;
            }
        }
    }
}
