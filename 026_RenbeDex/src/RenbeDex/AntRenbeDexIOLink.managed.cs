using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace RenbeDex
{
    /// <summary>
    /// This class implements an Ant-based Renbedex IO link.
    /// </summary>
    public partial class AntRenbeDexIOLink : RenbeDexIOLink
    {
        /// <summary>
        /// Opaque pointer to the native Ant Controller object to manage the ant library.
        /// </summary>
        unsafe private AntDeviceManagerBridge* mDeviceManager;

        /// <summary>
        /// This simply forwards to FreeResources, so it shares the same release logic as Dispose.
        /// </summary>
        private void DisposeResources()
        {
            FreeResources();
        }

        /// <summary>
        /// Releases all services that this object owns.
        /// </summary>
        /// <param name="disposing">If true, the underlying disposal is deterministically-based; otherwise, the GC is freeing us via finalization.</param>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
        {
            // Both branches free the native resources. Only the flag passed to the base class
            // differs between them.
            if (disposing)
            {
                try
                {
                    FreeResources();
                }
                finally
                {
                    // The finally block makes sure the base class is disposed even if
                    // FreeResources throws.
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FreeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
