using System;

namespace DeviceManagement.WinMtp.Util
{
    /// <summary>
    /// A failed MTP command: its message, or the HRESULT the device gave.
    /// </summary>
    public class MtpException : Exception
    {
        public MtpException(string message) : base(message)
        {
        }

        public MtpException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public MtpException(int hresult) : base($"MTP command failed with HRESULT 0x{hresult:X8}.")
        {
            HResult = hresult;
        }
    }
}
