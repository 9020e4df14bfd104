using System.Threading;
using System.Threading.Tasks;

namespace DeviceManagement.WinMtp.Util
{
    /// <summary>
    /// Lets one operation at a time talk to the device. A long one can defer: it gives the device
    /// to whoever waits, then takes it back.
    /// </summary>
    internal sealed class MtpSemaphoreSlim
    {
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public Task WaitAsync() => _semaphore.WaitAsync();

        public void Release() => _semaphore.Release();

        public async Task DeferAsync()
        {
            _semaphore.Release();
            await Task.Yield();
            await _semaphore.WaitAsync();
        }
    }
}
