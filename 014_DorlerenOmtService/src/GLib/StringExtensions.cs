/*
 * Converts a string to a requested type T. A nullable target maps blank input to null and
 * otherwise parses as its underlying type. Enums go through Enum.Parse, and DateTime and TimeSpan
 * first try round-trip and XML duration formats. Everything else falls back to the type's public
 * static Parse(string), found by reflection.
 */
using System;
using System.Reflection;
using System.Xml;

namespace Dorleren.Omt.Service.GLib
{
    public static class StringExtensions
    {
        public static T Parse<T>(this string input)
        {
            var type = typeof(T);
            var underlyingType = Nullable.GetUnderlyingType(type);

            if (underlyingType != null)
            {
                if (String.IsNullOrWhiteSpace(input))
                {
                    // nullable type (handled as underlying type if not null)
                    return default(T);
                }

                type = underlyingType;
            }

            if (type.IsEnum)
            {
                // Enum.Parse here is case-sensitive and accepts either member names or numeric
                // strings.
                return (T)Enum.Parse(type, input);
            }

            if (type == typeof(DateTime))
            {
                try
                {
                    // RoundtripKind keeps the kind written in the text, so an ISO string ending in
                    // Z yields a UTC value.
                    return (T)(object)DateTime.Parse(input, null, System.Globalization.DateTimeStyles.RoundtripKind);
                }
                catch { } // if this fails, then jump down to regular parse
            }
            else if (type == typeof(TimeSpan))
            {
                try
                {
                    // XmlConvert reads ISO 8601 durations such as "PT1H30M". If that fails,
                    // control falls through to TimeSpan.Parse, which accepts forms like
                    // "01:30:00".
                    return (T)(object)XmlConvert.ToTimeSpan(input);
                }
                catch { } // if this fails, then jump down to regular parse
            }

            var method = type.GetMethod("Parse", new[] { typeof(string) });
            if (method == null)
            {
                throw new ArgumentNullException("Type '{0}' has no static Parse method", type.Name);
            }

            // Reflection wraps any exception thrown by the target Parse in a
            // TargetInvocationException.
            return (T)method.Invoke(null, new object[] { input });
        }
    }
}
