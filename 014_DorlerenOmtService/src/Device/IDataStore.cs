/*
 * Typed key/value store for a device, with one read-only dictionary per value type: strings,
 * numbers, hyperlinks, dates, string and hyperlink lists, and raw bytes. Each type also has a
 * getter that takes a key. Getters for value types return nullable results and the others return
 * references; what a missing key yields is up to the implementation.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    public interface IDataStore
    {
        IReadOnlyDictionary<string, string> Strings { get; }
        IReadOnlyDictionary<string, bool> Bools { get; }
        IReadOnlyDictionary<string, int> Ints { get; }
        IReadOnlyDictionary<string, long> Longs { get; }
        IReadOnlyDictionary<string, double> Doubles { get; }
        IReadOnlyDictionary<string, IHyperlink> Hyperlinks { get; }
        IReadOnlyDictionary<string, DateTime> DateTimes { get; }

        IReadOnlyDictionary<string, List<string>> StringLists { get; }

        IReadOnlyDictionary<string, List<IHyperlink>> HyperlinkLists { get; }

        IReadOnlyDictionary<string, byte[]> Bytes { get; }

        string GetString(string key);
        bool? GetBool(string key);
        int? GetInt(string key);
        long? GetLong(string key);
        double? GetDouble(string key);
        IHyperlink GetHyperlink(string key);
        DateTime? GetDateTime(string key);
        IList<string> GetStringList(string key);
        IList<IHyperlink> GetHyperlinkList(string key);
        byte[] GetBytes(string key);
    }
}
