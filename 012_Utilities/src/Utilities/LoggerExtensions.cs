using Microsoft.Extensions.Logging;

namespace Utilities;

public static class LoggerExtensions
{
    private static readonly Random _rnd = new();

    /// <summary>
    /// Helper function to create a four-digit random hex "ID" for scoping of the application log.
    /// </summary>
    public static IDisposable BeginScope(this ILogger logger) =>
#pragma warning disable CA1062
        logger.BeginScope($"{_rnd.Next(0, 65535):X4}");
#pragma warning restore CA1062
}
