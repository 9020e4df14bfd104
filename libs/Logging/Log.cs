using System;

namespace Logging
{
    /// <summary>
    /// Static logging for code that holds no logger of its own; it writes to NLog, which the
    /// program configures.
    /// </summary>
    public static class Log
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetLogger("Operations");

        public static void Information(string message) => Logger.Info(message);

        public static void Warning(Exception exception, string message) => Logger.Warn(exception, message);

        public static void Error(string message) => Logger.Error(message);

        public static void Error(Exception exception, string message) => Logger.Error(exception, message);
    }
}
