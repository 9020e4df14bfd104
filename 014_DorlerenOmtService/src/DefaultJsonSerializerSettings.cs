using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NLog;

namespace Dorleren.Omt.Service
{
    /// <summary>
    /// How the service reads the servers' JSON: no type names are taken from the payload, and a
    /// member that cannot be read is logged and skipped instead of failing the whole response.
    /// </summary>
    public static class DefaultJsonSerializerSettings
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public static readonly EventHandler<ErrorEventArgs> ErrorHandler = (sender, args) =>
        {
            Logger.Warn(args.ErrorContext.Error, "Skipped a JSON member at {0}", args.ErrorContext.Path);
            args.ErrorContext.Handled = true;
        };

        public static JsonSerializerSettings Settings => new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.None,
            Error = ErrorHandler
        };
    }
}
