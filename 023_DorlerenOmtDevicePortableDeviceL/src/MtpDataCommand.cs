using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using DeviceManagement.Mtp;
using DeviceManagement.WinMtp.Util;
using PortableDeviceApiLib;

namespace Dorleren.Omt.Device.PortableDeviceLib
{
    /// <summary>
    /// MTP operations sent to a portable device through the Windows Portable Devices vendor command
    /// set, and the object handles the device lists for a folder, protected objects included.
    /// </summary>
    public static class MtpDataCommand
    {
        /// <summary>
        /// The version of the maker's MTP extension, which the device gives as an MTP string; 0 when it gives none.
        /// </summary>
        public static double GetDorlerenExtensionVersion(IPortableDevice device)
        {
            DataCommand(device, OpCode.GetDorlerenExtensionVersion, out IntPtr data, out uint bytesRead, ToParameters());

            if (bytesRead < 3)
                return 0;

            byte[] bytes = MtpUtil.GetData(data, bytesRead);

            // A length byte, then UTF-16LE characters ending in a null character.
            return double.Parse(Encoding.Unicode.GetString(bytes, 1, bytes.Length - 3), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Runs an MTP operation with no data phase and gives the device's response code.
        /// </summary>
        public static ResponseCode? SendOpCode(IPortableDevice device, OpCode opCode, params uint[] parameters)
        {
            IPortableDeviceValues command = NewCommand(PortableDevicePKeys.WPD_COMMAND_EXECUTE_COMMAND_WITHOUT_DATA_PHASE);
            command.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_OPERATION_CODE, (uint)opCode);
            command.SetIPortableDevicePropVariantCollectionValue(ref PortableDevicePKeys.WPD_PROPERTY_OPERATION_PARAMS, ToParameters(parameters));
            Send(device, command).GetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_RESPONSE_CODE, out uint response);
            return (ResponseCode)response;
        }

        /// <summary>
        /// Runs an MTP operation with a data phase: starts it, reads all of its data and ends the transfer.
        /// <paramref name="data" /> points at the bytes read; no data leaves it zero.
        /// </summary>
        public static void DataCommand(IPortableDevice device, OpCode opCode, out IntPtr data, out uint bytesRead,
            IPortableDevicePropVariantCollection parameters)
        {
            IPortableDeviceValues command = NewCommand(PortableDevicePKeys.WPD_COMMAND_EXECUTE_COMMAND_WITH_DATA_TO_READ);
            command.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_OPERATION_CODE, (uint)opCode);
            command.SetIPortableDevicePropVariantCollectionValue(ref PortableDevicePKeys.WPD_PROPERTY_OPERATION_PARAMS, parameters);
            IPortableDeviceValues started = Send(device, command);
            started.GetStringValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_CONTEXT, out string context);
            started.GetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_TOTAL_DATA_SIZE, out uint size);

            data = IntPtr.Zero;
            bytesRead = 0;

            try
            {
                if (size == 0)
                    return;

                IPortableDeviceValues read = NewCommand(PortableDevicePKeys.WPD_COMMAND_READ_DATA);
                read.SetStringValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_CONTEXT, context);
                var buffer = new byte[size];
                read.SetBufferValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_DATA, ref buffer[0], size);
                read.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_NUM_BYTES_TO_READ, size);
                Send(device, read).GetBufferValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_DATA, out data, out bytesRead);
            }
            finally
            {
                IPortableDeviceValues end = NewCommand(PortableDevicePKeys.WPD_COMMAND_END_DATA_TRANSFER);
                end.SetStringValue(ref PortableDevicePKeys.WPD_PROPERTY_TRANSFER_CONTEXT, context);
                Send(device, end).GetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_RESPONSE_CODE, out uint response);

                if ((ResponseCode)response != ResponseCode.Ok)
                    throw new MtpException($"MTP operation {opCode} failed with response code {response:X4}.");
            }
        }

        /// <summary>
        /// Lists the object handles under <paramref name="parentId" /> in the storage <paramref name="storageId" />
        /// (a storage object id such as "s10001"); 0xFFFFFFFF stands for the top level of the storage.
        /// </summary>
        public static IEnumerable<uint> GetProtectedObjects(this IPortableDevice device, uint parentId, string storageId)
        {
            DataCommand(device, OpCode.GetObjectIds, out IntPtr data, out uint bytesRead,
                ToParameters(MtpUtil.ToIntegerId(storageId), parentId));

            // A leading 4-byte count, then one 4-byte handle per object.
            return bytesRead < 4 ? new uint[0] : MtpUtil.GetUnsignedIntegers(MtpUtil.GetData(data, bytesRead));
        }

        /// <summary>
        /// The object id of an MTP object handle: "o" and the handle in upper-case hex.
        /// </summary>
        public static string ToStringID(this uint id)
        {
            return MtpUtil.ToStringId(id);
        }

        private static IPortableDevicePropVariantCollection ToParameters(params uint[] values)
        {
            var parameters = (IPortableDevicePropVariantCollection)new PortableDeviceTypesLib.PortableDevicePropVariantCollection();
            foreach (uint value in values)
            {
                var variant = new tag_inner_PROPVARIANT { vt = (ushort)VarEnum.VT_UI4 };
                variant.__MIDL____MIDL_itf_PortableDeviceApi_0001_00000001.longValue = value;
                parameters.Add(ref variant);
            }

            return parameters;
        }

        private static IPortableDeviceValues NewCommand(_tagpropertykey command)
        {
            var values = (IPortableDeviceValues)new PortableDeviceTypesLib.PortableDeviceValues();
            values.SetGuidValue(ref PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_CATEGORY, ref command.fmtid);
            values.SetUnsignedIntegerValue(ref PortableDevicePKeys.WPD_PROPERTY_COMMON_COMMAND_ID, command.pid);
            return values;
        }

        /// <summary>
        /// The call can succeed while the driver reports a failure in its HRESULT value.
        /// </summary>
        private static IPortableDeviceValues Send(IPortableDevice device, IPortableDeviceValues command)
        {
            device.SendCommand(0, command, out IPortableDeviceValues results);
            results.GetErrorValue(ref PortableDevicePKeys.WPD_PROPERTY_COMMON_HRESULT, out int hresult);

            if (hresult != 0)
                throw new MtpException(hresult);

            return results;
        }
    }
}
