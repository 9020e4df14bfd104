namespace Utilities;

/*
 * Reports the bytes transferred by an individual task or file.
 */
public class ProgressReporter
{
    public const long DefaultDeviceWriteRate = 5L * 1024 * 1024; // 5 MiB/s
    public const long EstimatedZipTransferRate = 2L * 1024 * 1024; // 2 MiB/s
    public const long DefaultDownloadRate = 10L * 1024 * 1024; // 10 MiB/s

    private long? _totalBytes;
    private long _transferredBytes;
    private long _existingBytes; // resumed download

    /// <summary>
    /// Construct a new <see cref="ProgressReporter" />.
    /// </summary>
    /// <param name="totalBytes">The total number of bytes expected to be transferred, or null if the total bytes are unknown.</param>
    /// <param name="estimatedRate">The estimated transfer rate for this transfer.</param>
    public ProgressReporter(long? totalBytes, double estimatedRate)
    {
        // A null total means unknown and is allowed. A zero total is rejected.
        if (totalBytes is 0 || estimatedRate <= 0) throw new ArgumentOutOfRangeException();
        _totalBytes = totalBytes;

        // For example, 10 MiB at DefaultDownloadRate gives one second.
        if (totalBytes is not null)
            EstimatedDuration = TimeSpan.FromSeconds((double)totalBytes / estimatedRate);
    }

    /// <summary>
    /// <para>The estimated time until the transfer is completed.</para>
    /// <para>Null if the total number of bytes is unknown.</para>
    /// </summary>
    public TimeSpan? EstimatedDuration { get; }

    internal DateTime? StartTime { get; private set; }
    internal DateTime? EndTime { get; private set; }

    /*
     * Interlocked.Read is used when reading the transferred bytes added.
     */
    public ProgressReport Get()
    {
        // Before Start, only resumed bytes are reported, with zero rate.
        if (StartTime is null) return new ProgressReport(_existingBytes, 0, _totalBytes);

        var currentBytes = Interlocked.Read(ref _transferredBytes);

        var totalBytes = currentBytes + _existingBytes;

        if (EndTime is not null) return new ProgressReport(totalBytes, 0, _totalBytes);

        var duration = (DateTime.UtcNow - StartTime.Value).TotalSeconds;
        // Only bytes moved in this run count toward the rate, so resumed bytes don't inflate it.
        var rate = currentBytes / duration; // bytes per second
        return new ProgressReport(totalBytes, rate, _totalBytes);
    }

    public void SetExistingBytes(long existingBytes) => _existingBytes = existingBytes;

    internal void Start()
    {
        EndTime = null;
        // Backdating by one second keeps early rates from dividing by almost zero: 1 MiB after 0.5
        // s reports 1 MiB/1.5 s. The byte count is not reset here.
        StartTime = DateTime.UtcNow.AddSeconds(-1);
    }

    internal void Add(long value) => Interlocked.Add(ref _transferredBytes, value);

    internal void End() => EndTime = DateTime.UtcNow;
}
