/*
 * Exception for libmtp failures that can turn a device's native error stack into a chain of inner
 * exceptions, each carrying its libmtp error code.
 */
using DeviceManagement.LibMtp.Native;
using System;
using System.Runtime.InteropServices;

namespace DeviceManagement.LibMtp;

internal class LibMtpException : Exception
{
    public LibMtpException(string message)
        : base(message)
    {

    }

    public LibMtpException(string message, DeviceHandle handle)
        : base(message, GetExceptionStack(handle))
    {
    }

    private LibMtpException(string message, ErrorCode errorCode, LibMtpException innerException)
        : base(message, innerException)
    {
        MtpErrorCode = errorCode;
    }

    public ErrorCode? MtpErrorCode { get; }

    private static unsafe LibMtpException GetExceptionStack(DeviceHandle handle)
    {
        LibMtpException exception = null;
        // Each entry wraps the previous one, so the last stack entry ends up outermost; an empty
        // stack leaves the inner exception null.
        for (Error* error = Mtp.LIBMTP_Get_Errorstack(handle); (IntPtr)error != IntPtr.Zero; error = error->Next)
        {
            exception = new LibMtpException(Marshal.PtrToStringAnsi((IntPtr)error->ErrorText), error->ErrorCode, exception);
        }

        // Clearing the stack afterwards keeps these errors out of the chain built for the next
        // failure.
        Mtp.LIBMTP_Clear_Errorstack(handle);
        return exception;
    }
}
