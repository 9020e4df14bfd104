/*
 * Shared logger source whose Factory starts as the no-op NullLoggerFactory. Loggers created before
 * Factory is replaced stay no-op, so Factory must be set first.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace DeviceManagement
{
    internal static class Log
    {
        public static ILoggerFactory Factory = NullLoggerFactory.Instance;

        public static ILogger<T> CreateLogger<T>()
        {
            return Factory.CreateLogger<T>();
        }

        public static ILogger CreateLogger(System.Type type)
        {
            return Factory.CreateLogger(type);
        }
    }
}
