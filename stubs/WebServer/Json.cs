// Stand-in for the maker's web servers: reads the data folder's JSON and writes the answers' JSON
// with the framework's own JSON reader, so the stand-in needs no package.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Stubs.WebServer
{
    public static class Json
    {
        /// <summary>
        /// Reads JSON text into dictionaries (objects), lists (arrays), strings, doubles, bools and nulls.
        /// </summary>
        public static object Parse(string text)
        {
            using (var reader = JsonReaderWriterFactory.CreateJsonReader(Encoding.UTF8.GetBytes(text), XmlDictionaryReaderQuotas.Max))
            {
                return Read(XElement.Load(reader));
            }
        }

        public static object ReadFile(string path) => File.Exists(path) ? Parse(File.ReadAllText(path)) : null;

        private static object Read(XElement element)
        {
            switch ((string)element.Attribute("type"))
            {
                case "object":
                    return element.Elements().ToDictionary(e => (string)e.Attribute("item") ?? e.Name.LocalName, Read, StringComparer.OrdinalIgnoreCase);
                case "array":
                    return element.Elements().Select(Read).ToList();
                case "number":
                    return double.Parse(element.Value, CultureInfo.InvariantCulture);
                case "boolean":
                    return element.Value == "true";
                case "null":
                    return null;
                default:
                    return element.Value;
            }
        }

        public static string Write(object value)
        {
            var text = new StringBuilder();
            Write(text, value);
            return text.ToString();
        }

        private static void Write(StringBuilder text, object value)
        {
            switch (value)
            {
                case null:
                    text.Append("null");
                    break;
                case string s:
                    text.Append('"');
                    foreach (var c in s)
                    {
                        if (c == '"' || c == '\\') text.Append('\\').Append(c);
                        else if (c < ' ') text.Append("\\u").Append(((int)c).ToString("x4"));
                        else text.Append(c);
                    }
                    text.Append('"');
                    break;
                case bool b:
                    text.Append(b ? "true" : "false");
                    break;
                case IDictionary<string, object> obj:
                    text.Append('{');
                    var first = true;
                    foreach (var pair in obj)
                    {
                        if (!first) text.Append(',');
                        first = false;
                        Write(text, pair.Key);
                        text.Append(':');
                        Write(text, pair.Value);
                    }
                    text.Append('}');
                    break;
                case IEnumerable list:
                    text.Append('[');
                    var firstItem = true;
                    foreach (var item in list)
                    {
                        if (!firstItem) text.Append(',');
                        firstItem = false;
                        Write(text, item);
                    }
                    text.Append(']');
                    break;
                default:
                    text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }
}
