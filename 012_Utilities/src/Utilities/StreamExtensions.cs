/*
 * Provides three stream copy routines that read in fixed-size chunks. One reports the running byte
 * count to an IProgress every 500 ms from a timer. The other two, one blocking and one async, feed
 * a ProgressReporter. They bracket the copy with Start and End and count the destination's
 * starting position as bytes already present.
 */
namespace Utilities;

public static class StreamExtensions
{
    private const int BufferSize = 81920;

    // https://social.msdn.microsoft.com/Forums/en-US/a5501b20-153c-41c6-9473-56bc5a331519/performance-of-streamcopytoasync-and-progress-reporting?forum=async
    public static async Task CopyToAsync(this Stream source, Stream destination,
        CancellationToken cancellationToken, IProgress<long> progress)
    {
        var totalBytesTransferred = 0L;
        var stopTimer = false;

        var timer = new System.Timers.Timer(500);
        try
        {
            using (var semaphore = new SemaphoreSlim(0))
            {
                try
                {
                    System.Timers.ElapsedEventHandler onElapsed = null;
                    // The handler is declared first so it can refer to itself when unsubscribing.
                    onElapsed = (sender, e) =>
                    {
                        // After the copy stops, the next tick sends the final total, stops the
                        // timer and releases the semaphore that the finally block waits on.
                        if (stopTimer)
                        {
                            progress.Report(totalBytesTransferred);
                            timer.Stop();
                            timer.Elapsed -= onElapsed;
                            semaphore.Release();
                        }
                        else
                        {
                            progress.Report(totalBytesTransferred);
                        }
                    };
                    timer.Elapsed += onElapsed;
                    timer.Start();

                    var buffer = new byte[BufferSize];
                    int bytesRead;
                    while ((bytesRead =
                               await source.ReadAsync(buffer, 0, buffer.Length,
                                   cancellationToken)) > 0)
                    {
                        await destination.WriteAsync(buffer, 0, bytesRead, cancellationToken);
                        // Interlocked is used because the timer thread reads this total
                        // concurrently.
                        Interlocked.Add(ref totalBytesTransferred, bytesRead);
                    }
                }
                finally
                {
                    stopTimer = true;
                    // This wait ensures the final report is sent before the method returns, which
                    // adds up to one timer interval. The wait honors the token.
                    await semaphore.WaitAsync(cancellationToken);
                }
            }
        }
        finally
        {
            timer.Dispose();
        }
    }

    public static void CopyTo(this Stream source, Stream destination,
        CancellationToken cancellationToken, ProgressReporter progress)
    {
        progress.Start();
        try
        {
            // Bytes already in the destination count as existing progress. For example, a
            // destination at position 1000 starts the report at 1000. The destination must support
            // Position.
            progress.SetExistingBytes(destination.Position);
            var buffer = new byte[BufferSize];
            int bytesRead;
            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) is not 0)
            {
                // Cancellation is checked once per chunk, after the read and before the write. The
                // read itself is not cancellable.
                cancellationToken.ThrowIfCancellationRequested();
                destination.Write(buffer, 0, bytesRead);
                progress.Add(bytesRead);
            }
        }
        finally { progress.End(); }
    }

    public static async Task CopyToAsync(this Stream source, Stream destination,
        CancellationToken cancellationToken, ProgressReporter progress)
    {
        progress.Start();
        try
        {
            progress.SetExistingBytes(destination.Position);
            var buffer = new byte[BufferSize];
            int bytesRead;
            // The token is not passed to ReadAsync or WriteAsync, so cancellation only takes
            // effect between chunks.
            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length)) is not 0)
            {
                cancellationToken.ThrowIfCancellationRequested();
                await destination.WriteAsync(buffer, 0, bytesRead);
                progress.Add(bytesRead);
            }
        }
        finally { progress.End(); }
    }
}
