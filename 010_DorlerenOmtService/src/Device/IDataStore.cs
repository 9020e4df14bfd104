using System.Collections.Generic;
using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Device
{
    /// <summary>
    /// A collection of data which can be populated with additional information by an
    /// event handler.  This interface is used to access that information.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// Gets the string values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, string> Strings { get; }

        /// <summary>
        /// Gets the bool values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, bool> Bools { get; }

        /// <summary>
        /// Gets the int values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, int> Ints { get; }

        /// <summary>
        /// Gets the long values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, long> Longs { get; }

        /// <summary>
        /// Gets the double values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, double> Doubles { get; }

        /// <summary>
        /// Gets the hyperlink values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, IHyperlink> Hyperlinks { get; }

        /// <summary>
        /// Gets the <see cref="System.DateTime"/> values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, System.DateTime> DateTimes { get; }

        /// <summary>
        /// Gets the string list values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, List<string>> StringLists { get; }

        /// <summary>
        /// Gets the hyperlink list values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, List<IHyperlink>> HyperlinkLists { get; }

        /// <summary>
        /// Gets the byte values which have been added to the data store.
        /// </summary>
        IReadOnlyDictionary<string, byte[]> Bytes { get; }

        /// <summary>
        /// Given a key, returns its value stored as a string.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a string.</returns>
        string GetString(string key);

        /// <summary>
        /// Given a key, returns its value stored as a bool?.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a bool.</returns>
        bool? GetBool(string key);

        /// <summary>
        /// Given a key, returns its value stored as a int?.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a int.</returns>
        int? GetInt(string key);
        
        /// <summary>
        /// Given a key, returns its value stored as a long?.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a long.</returns>
        long? GetLong(string key);

        /// <summary>
        /// Given a key, returns its value stored as a double?.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a double.</returns>
        double? GetDouble(string key);

        /// <summary>
        /// Given a key, returns its value stored as a hyperlink.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a hyperlink.</returns>
        IHyperlink GetHyperlink(string key);

        /// <summary>
        /// Given a key, returns its value stored as a <see cref="System.DateTime"/>.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key, cast as a <see cref="System.DateTime"/>.</returns>
        System.DateTime? GetDateTime(string key);

        /// <summary>
        /// Given a key, returns its list of values.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key cast as a list of strings.</returns>
        IList<string> GetStringList(string key);

        /// <summary>
        /// Given a key, returns its list of values.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key cast as a list of hyperlinks.</returns>
        IList<IHyperlink> GetHyperlinkList(string key);

        /// <summary>
        /// Given a key, returns its bytes.
        /// </summary>
        /// <param name="key">The key of the value being fetched.</param>
        /// <returns>The value stored by the key cast as a byte array.</returns>
        byte[] GetBytes(string key);
    }
}
