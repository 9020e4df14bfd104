/*
 * Wraps a Windows Portable Devices COM device and sends it commands. The constructor opens the
 * device by its raw id. The content and properties wrappers are created on first use and cached,
 * so later calls share one COM object each. Every command goes through SendCommand, which turns a
 * non-zero HRESULT in the reply into an MtpException, and the two Execute helpers build MTP
 * operation requests on top of it. Dispose releases the cached wrappers, then closes and releases
 * the device, after which any member that reaches the device throws ObjectDisposedException.
 */
using System;
using DeviceManagement.Mtp;
using DeviceManagement.WinMtp.Util;
using Microsoft.Extensions.Logging;

namespace DeviceManagement.WinMtp.ComWrappers
{
    internal class PortableDevice : IDisposable
    {
        private readonly ILogger _logger = Log.CreateLogger<PortableDevice>();

        /// <summary>
        /// The device is opened at once, with a values object to which nothing has been added; that
        /// object is disposed when the constructor returns.
        /// </summary>
        public PortableDevice(WinDevice winDevice)
        {
            _device = new PortableDeviceClass();
            using var values = new PortableDeviceValues();
            _device.Open(winDevice.RawId, values.Values);
        }

        /// <summary>
        /// The content wrapper is built from the device's content interface once and reused until
        /// Dispose releases it.
        /// </summary>
        public PortableDeviceContent Content
        {
            get
            {
                if (_portableDeviceContent == null)
                {
                    Device.Content(out IPortableDeviceContent content);
                    _portableDeviceContent = new PortableDeviceContent(content);
                }
                return _portableDeviceContent;
            }
        }

        /// <summary>
        /// Properties come from Content, so the first read also creates the content wrapper if it
        /// is not there yet.
        /// </summary>
        public PortableDeviceProperties Properties => _portableDeviceProperties ??= Content.Properties();

        /// <summary>
        /// Every device call goes through this guard, so use after Dispose fails with
        /// ObjectDisposedException rather than a null reference.
        /// </summary>
        private IPortableDevice Device => _device ?? throw new ObjectDisposedException(nameof(_device));

        public void Dispose()
        {
            // The child wrappers are released before the device itself is closed and released.
            _portableDeviceProperties?.Dispose();
            _portableDeviceContent?.Dispose();

            try { Device.Close(); }  // This can throw an exception (E_UNEXPECTED) when it is not closeable
            catch (Exception ex) { _logger.LogWarning(ex, "Exception from IPortableDevice.Close()"); }

            System.Runtime.InteropServices.Marshal.ReleaseComObject(Device);
            _device = null; // consumer should not call Dispose() again
        }

        /// <summary>
        /// The reply is wrapped and returned undisposed, so the caller owns it.
        /// </summary>
        public PortableDeviceValues SendCommand(PortableDeviceValues pParameters)
        {
            Device.SendCommand(0, pParameters.Values, out IPortableDeviceValues values);

            // Check WPD_PROPERTY_COMMON_HRESULT
            var hrKey = PropertyKey.WPD_PROPERTY_COMMON_HRESULT;
            values.GetErrorValue(ref hrKey, out int hr);

            // Any non-zero value, including a positive success code such as S_FALSE, counts as
            // failure here.
            if (hr != 0)
            {
                throw new MtpException(hr);
            }

            return new PortableDeviceValues(values);
        }

        public PortableDeviceCapabilities Capabilities()
        {
            Device.Capabilities(out IPortableDeviceCapabilities capabilities);
            return new PortableDeviceCapabilities(capabilities);
        }

        public string Advise(IPortableDeviceEventCallback pCallback)
        {
            // The returned cookie is the only handle Unadvise needs to remove this callback later.
            Device.Advise(0, pCallback, null, out string cookie);
            return cookie;
        }

        public void Unadvise(string pszCookie)
        {
            // Failures are logged and swallowed, so unregistering during teardown does not throw.
            try { Device.Unadvise(pszCookie); }
            catch (Exception ex) { _logger.LogWarning(ex, "Exception from IPortableDevice.Unadvise()"); }
        }

        /// <summary>
        /// Runs an MTP operation that has no data phase, passing paramObjects as operation
        /// parameters in order.
        /// </summary>
        public PortableDeviceValues ExecuteWithoutDataPhase(OpCode opCode, params object[] paramObjects)
        {
            using var inParams = new PortableDeviceValues();
            inParams.SetCommand(PropertyKey.WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE);
            inParams.SetOperationCode(opCode);
            using var paramCollection = new PortableDevicePropVariantCollection(paramObjects);
            inParams.SetOperationParams(paramCollection);
            return SendCommand(inParams);
        }

        /// <summary>
        /// Runs an MTP operation whose data flows from device to host and returns that data, or
        /// null when the device reports zero bytes.
        /// </summary>
        public byte[] ExecuteWithDataPhase(OpCode opCode, params object[] paramObjects)
        {
            using var inParams = new PortableDeviceValues();
            inParams.SetCommand(PropertyKey.WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ);
            inParams.SetOperationCode(opCode);
            using var paramCollection = new PortableDevicePropVariantCollection(paramObjects);
            inParams.SetOperationParams(paramCollection);
            using var outParams = SendCommand(inParams);
            // inParams is cleared and reused for each later step, so keys from the start command
            // are not carried into the read and end commands.
            inParams.Clear();

            string context = outParams.GetStringValue(PropertyKey.WPD_PROPERTY_TRANSFER_CONTEXT);
            uint dataSize = outParams.GetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE);
            uint optBufSize = outParams.GetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_OPTIMAL_TRANSFER_BUFFER_SIZE);

            // An empty transfer still sends END_DATA_TRANSFER to close the context, and its
            // response code is not checked on this path.
            if (dataSize == 0)
            {
                inParams.SetCommand(PropertyKey.WPD_COMMAND_END_DATA_TRANSFER);
                inParams.SetStringValue(PropertyKey.WPD_PROPERTY_TRANSFER_CONTEXT, context);
                SendCommand(inParams).Dispose();
                return null;
            }

            // Allocates a block of dataSize bytes and frees it in finally on every path.
            IntPtr ioBuf = System.Runtime.InteropServices.Marshal.AllocCoTaskMem((int)dataSize);
            try
            {
                inParams.SetCommand(PropertyKey.WPD_COMMAND_READ_DATA);
                inParams.SetStringValue(PropertyKey.WPD_PROPERTY_TRANSFER_CONTEXT, context);
                // The buffer is declared as the smaller of the optimal size and the total. For
                // example, an optimal size of 4096 and a total of 1000 gives 1000, while
                // NUM_BYTES_TO_READ asks for the whole total in one read.
                inParams.SetBufferValue(PropertyKey.WPD_PROPERTY_TRANSFER_DATA, ioBuf, Math.Min(optBufSize, dataSize));
                inParams.SetUnsignedIntegerValue(PropertyKey.WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ, dataSize);
                using var readParams = SendCommand(inParams);
                inParams.Clear();
                return readParams.GetBufferValue(PropertyKey.WPD_PROPERTY_TRANSFER_DATA);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ioBuf);
                // The end command runs whether the read returned or threw, and a non-Ok response
                // code turns the whole call into an MtpException.
                inParams.SetCommand(PropertyKey.WPD_COMMAND_END_DATA_TRANSFER);
                inParams.SetStringValue(PropertyKey.WPD_PROPERTY_TRANSFER_CONTEXT, context);
                using var endReadParams = SendCommand(inParams);
                var response = endReadParams.GetResponseCode();
                if (response != ResponseCode.Ok)
                {
                    throw new MtpException($"ExecuteWithDataPhase failed with response code: {response}");
                }
            }
        }

        private IPortableDevice _device;
        /// <summary>
        /// Filled lazily by Content and Properties, and released in Dispose.
        /// </summary>
        private PortableDeviceContent _portableDeviceContent;
        private PortableDeviceProperties _portableDeviceProperties;
    }
}
