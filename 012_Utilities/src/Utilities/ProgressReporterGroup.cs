namespace Utilities;

/// <summary>
/// Creates ProgressReporters that share one estimated rate, remembers each of them, and sums their
/// snapshots into a single report against a fixed group total.
/// </summary>
public class ProgressReporterGroup
{
    private readonly long _totalBytes;
    private readonly double _estimatedRate;

    private readonly HashSet<ProgressReporter> _progressReporters = new();

    public ProgressReporterGroup(long totalBytes, double estimatedRate)
    {
        if (estimatedRate <= 0) throw new ArgumentOutOfRangeException(nameof(estimatedRate));
        _totalBytes = totalBytes;
        _estimatedRate = estimatedRate;
        // Unlike ProgressReporter, a total of 0 is accepted and yields a zero duration. For
        // example, 10 MiB at 2 MiB/s gives 5 seconds.
        EstimatedDuration = TimeSpan.FromSeconds(totalBytes / estimatedRate);
    }

    public TimeSpan EstimatedDuration { get; }

    public ProgressReport Get()
    {
        long totalBytes = 0;
        double totalRate = 0;

        // Reporters that have not started or have ended report a rate of 0, so only active
        // transfers add to the combined rate.
        foreach (var rpt in _progressReporters.Select(i => i.Get()))
        {
            totalBytes += rpt.CurrentBytes;
            totalRate += rpt.Rate;
        }

        return new ProgressReport(totalBytes, totalRate, _totalBytes);
    }

    public ProgressReporter GetReporter(long? totalBytes)
    {
        var progressReporter = new ProgressReporter(totalBytes, _estimatedRate);
        // Reporters are never removed, so finished transfers keep counting toward the summed
        // bytes.
        _progressReporters.Add(progressReporter);
        return progressReporter;
    }
}
