namespace Utilities.Progress;

/// <summary>
/// One kind of work within a job (a download, a transfer to the device), with the bytes it is
/// expected to move and the rate its estimates start from.
/// </summary>
public abstract class ProgressContext
{
    protected ProgressContext(long? totalBytes, double estimatedRate)
    {
        TotalBytes = totalBytes;
        EstimatedRate = estimatedRate;
    }

    public long? TotalBytes { get; }

    public double EstimatedRate { get; }
}

public class DownloadProgressContext : ProgressContext
{
    public DownloadProgressContext(long? totalBytes) : base(totalBytes, ProgressReporter.DefaultDownloadRate)
    {
    }
}

/// <summary>
/// The progress of one job made of several contexts, each adding up the reporters handed out for it.
/// </summary>
public class Progress
{
    private readonly Dictionary<ProgressContext, List<ProgressReporter>> _reporters;
    private readonly Dictionary<ProgressContext, double> _rates = new();

    public Progress(IEnumerable<ProgressContext> contexts)
    {
        _reporters = contexts.ToDictionary(context => context, _ => new List<ProgressReporter>());
    }

    public ProgressReporter GetProgressReporter(long? totalBytes, ProgressContext context)
    {
        var reporter = new ProgressReporter(totalBytes, context.EstimatedRate);
        lock (_reporters) _reporters[context].Add(reporter);
        return reporter;
    }

    /// <summary>
    /// One report a context. The rate is smoothed: each report moves the last reported rate toward
    /// the current one by the given share (1 takes the current rate as it is).
    /// </summary>
    public IReadOnlyDictionary<ProgressContext, ProgressReport> GetProgressReport(double smoothing)
    {
        var result = new Dictionary<ProgressContext, ProgressReport>();
        lock (_reporters)
        {
            foreach (var entry in _reporters)
            {
                var reports = entry.Value.Select(reporter => reporter.Get()).ToList();
                var rate = reports.Sum(report => report.Rate);
                if (_rates.TryGetValue(entry.Key, out var lastRate)) rate = lastRate + smoothing * (rate - lastRate);
                _rates[entry.Key] = rate;
                result[entry.Key] = new ProgressReport(reports.Sum(report => report.CurrentBytes), rate, entry.Key.TotalBytes);
            }
        }

        return result;
    }
}
