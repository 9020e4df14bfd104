/*
 * Turns a negative Error code into a LibUsbException that carries the code and uses the enum name
 * as its message. Zero and positive codes return without throwing.
 */
using System;

namespace DeviceManagement.LibUsb
{
    internal static class ErrorExtensions
    {
        public static void ThrowOnError(this Error error)
        {
            if ((int)error < 0)
            {
                throw new LibUsbException(error);
            }
        }
    }

    internal class LibUsbException : Exception
    {
        public LibUsbException(Error error) : base(error.ToString())
        {
            this.Error = error;
        }

        public Error Error { get; private set; }
    }
}
