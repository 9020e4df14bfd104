/*
 * Declares a progress callback, the USB link's path field and a byte-array transfer interface.
 */
using System;

namespace RenbeDex
{
	public delegate void ProgressDelegate(Int64 complete, Int64 total);

	public partial class UsbRenbeDexIOLink : RenbeDexIOLink
	{
		private String mIoPath;
	}

    public interface IAntBridge
    {
        Byte[] ManualTransfer( UInt32 deviceID, Byte[] data, UInt32 timeout );
    }
}
