/*
 * Turns a semaphore wait into a using block: Lock blocks on WaitOne, then returns a token whose
 * Dispose calls Release. The token keeps no flag, so each Dispose call releases one count.
 */
using System;
using System.Threading;

namespace Dorleren.Omt.Device.PortableDeviceLib.Util
{
    public class ReleaseOnDisposeSemaphore : IDisposable
    {
        public ReleaseOnDisposeSemaphore(Semaphore semaphore)
        {
            if (semaphore == null)
                throw new ArgumentNullException("semaphore");
            m_semaphore = semaphore;
        }

        public void Dispose()
        {
            m_semaphore.Release();
        }

        readonly Semaphore m_semaphore;
    }

    public static class SemaphoreExtensions
    {
        public static IDisposable Lock(this Semaphore semaphore)
        {
            semaphore.WaitOne();

            return new ReleaseOnDisposeSemaphore(semaphore);
        }
    }
}
