namespace Dorleren.Omt.Service.Device
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dorleren.Omt.Service.Utility;
    using System.Runtime.Serialization;

    /// <summary>
    /// implements IDataStore for transferring store data to client side
    /// serializing datastore requires setting the Order in the DataMember attribute
    /// </summary>
    [DataContract]
    [KnownType(typeof(Hyperlink))]
    public class DataStore : IDataStore, IExtensibleDataObject
    {
        /// <summary>
        /// dictionary of strings keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, string> Strings
        {
            get
            {
                // Each read builds a new dictionary from the backing list, so callers get a
                // snapshot, and later changes to it don't reach the store. The values themselves
                // are not cloned. The fallback covers a null list: DataContractSerializer doesn't
                // run field initializers when it deserializes, so a payload without this member
                // leaves the field null. ToDictionary throws on a repeated key, so each list must
                // hold one entry per key, which the Add methods keep.
                return m_strings?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string,string>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of booleans keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, bool> Bools
        {
            get
            {
                // Same snapshot and null fallback as Strings.
                return m_bools?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, bool>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of ints keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, int> Ints
        {
            get
            {
                return m_ints?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, int>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of longs keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, long> Longs
        {
            get
            {
                return m_longs?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, long>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of doubles keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, double> Doubles
        {
            get
            {
                return m_doubles?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, double>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of hyperlink keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, IHyperlink> Hyperlinks
        {
            get
            {
                return m_hyperlinks?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, IHyperlink>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of dateTimes keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, DateTime> DateTimes
        {
            get
            {
                return m_dateTimes?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, DateTime>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of StringLists keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, List<string>> StringLists
        {
            get
            {
                // The snapshot shares the stored List instances, so changing a returned list
                // changes the store.
                return m_stringLists?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, List<string>>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of HyperlinkLists keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, List<IHyperlink>> HyperlinkLists
        {
            get
            {
                return m_hyperlinkLists?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, List<IHyperlink>>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// dictionary of bytes keyed by id strings
        /// </summary>
        public IReadOnlyDictionary<string, byte[]> Bytes
        {
            get
            {
                // The snapshot shares the stored arrays, so writing into a returned array changes
                // the store.
                return m_bytes?.ToDictionary(x => x.Key, y => y.Value) ?? Enumerable.Empty<KeyValuePair<string, byte[]>>().ToDictionary(x => x.Key, y => y.Value);
            }
        }

        /// <summary>
        /// implement IExtensibleDataObject
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// internal keyed collections to allow keyed serialization
        /// </summary>
        [DataMember(Order = 0, Name = "Strings")]
        private readonly List<KeyValuePair<string, string>> m_strings = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Order and Name fix the wire layout that the client side reads, and the Names keep that
        /// layout independent of the field names. Changing either, or renumbering, breaks exchange
        /// with peers built against the current layout. A new member should take the next free
        /// Order, 10.
        /// </summary>
        [DataMember(Order = 1, Name = "Bools")]
        private List<KeyValuePair<string, bool>> m_bools = new List<KeyValuePair<string, bool>>();

        [DataMember(Order = 2, Name = "Ints")]
        private List<KeyValuePair<string, int>> m_ints = new List<KeyValuePair<string, int>>();

        [DataMember(Order = 3, Name = "Longs")]
        private List<KeyValuePair<string, long>> m_longs = new List<KeyValuePair<string, long>>();

        [DataMember(Order = 4, Name = "Doubles")]
        private List<KeyValuePair<string, double>> m_doubles = new List<KeyValuePair<string, double>>();

        [DataMember(Order = 5, Name = "StringLists")]
        private List<KeyValuePair<string, List<string>>> m_stringLists = new List<KeyValuePair<string, List<string>>>();

        /// <summary>
        /// IHyperlink is an interface, so deserializing this member relies on the
        /// KnownType(Hyperlink) attribute on the class. Any other IHyperlink implementation would
        /// need its own KnownType.
        /// </summary>
        [DataMember(Order = 6, Name = "Hyperlinks")]
        private List<KeyValuePair<string, IHyperlink>> m_hyperlinks = new List<KeyValuePair<string, IHyperlink>>();

        [DataMember(Order = 7, Name = "HyperlinkLists")]
        private List<KeyValuePair<string, List<IHyperlink>>> m_hyperlinkLists = new List<KeyValuePair<string, List<IHyperlink>>>();

        [DataMember(Order = 8, Name = "DateTimes")]
        private List<KeyValuePair<string, DateTime>> m_dateTimes = new List<KeyValuePair<string, DateTime>>();

        [DataMember(Order = 9, Name = "Bytes")]
        private List<KeyValuePair<string, byte[]>> m_bytes = new List<KeyValuePair<string, byte[]>>();

        /// <summary>
        /// Create an empty data store
        /// </summary>
        public DataStore()
        {
        }

        /// <summary>
        /// Create a data store that contains the items in the provided IDataStore
        /// </summary>
        /// <param name="store">IDataStore to clone</param>
        public DataStore(IDataStore store)
        {
            if (null == store)
            {
                throw new ArgumentNullException(nameof(store));
            }

            // The copy is shallow: lists, byte arrays and hyperlinks are shared with the source
            // store. A key that the Add methods reject makes this constructor throw.
            this.AddRange(store);
        }

        /// <summary>
        /// Add a string value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddString(string key, string value)
        {
            // Whitespace-only keys are rejected along with null and empty ones; every Add method
            // except AddBytes uses this same check.
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            // Removing before adding keeps at most one entry per key, which the dictionary
            // snapshots depend on. An overwritten key moves to the end of the list. Keys match by
            // ordinal, case-sensitive comparison, and the same key can exist independently in each
            // typed list.
            this.m_strings.RemoveAll(x => x.Key == key);
            this.m_strings.Add(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>
        /// Get a string value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public string GetString(string key)
        {
            string value;
            // A new dictionary is built on every lookup, so each call costs time linear in the
            // number of entries. A null key throws ArgumentNullException from TryGetValue. A key
            // stored with a null value returns null, the same as a missing key.
            if (this.m_strings.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a bool value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddBool(string key, bool value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_bools.RemoveAll(x => x.Key == key);
            this.m_bools.Add(new KeyValuePair<string, bool>(key, value));
        }

        /// <summary>
        /// Get a bool value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public bool? GetBool(string key)
        {
            bool value;
            // The nullable result tells a missing key (null) apart from a stored false.
            if (this.m_bools.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add an int value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddInt(string key, int value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_ints.RemoveAll(x => x.Key == key);
            this.m_ints.Add(new KeyValuePair<string, int>(key, value));
        }

        /// <summary>
        /// Get an int value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public int? GetInt(string key)
        {
            int value;
            if (this.m_ints.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a long value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddLong(string key, long value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_longs.RemoveAll(x => x.Key == key);
            this.m_longs.Add(new KeyValuePair<string, long>(key, value));
        }

        /// <summary>
        /// Get a long value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public long? GetLong(string key)
        {
            long value;
            if (this.m_longs.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a double value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddDouble(string key, double value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_doubles.RemoveAll(x => x.Key == key);
            this.m_doubles.Add(new KeyValuePair<string, double>(key, value));
        }

        /// <summary>
        /// Get a double value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public double? GetDouble(string key)
        {
            double value;
            if (this.m_doubles.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a hyperlink value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddHyperlink(string key, IHyperlink value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_hyperlinks.RemoveAll(x => x.Key == key);
            this.m_hyperlinks.Add(new KeyValuePair<string, IHyperlink>(key, value));
        }

        /// <summary>
        /// Get a hyperlink value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public IHyperlink GetHyperlink(string key)
        {
            IHyperlink value;
            if (this.m_hyperlinks.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a DateTime value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddDateTime(string key, DateTime value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_dateTimes.RemoveAll(x => x.Key == key);
            this.m_dateTimes.Add(new KeyValuePair<string, DateTime>(key, value));
        }

        /// <summary>
        /// Get a DateTime value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public DateTime? GetDateTime(string key)
        {
            DateTime value;
            if (this.m_dateTimes.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a string list value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddStringList(string key, List<string> value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_stringLists.RemoveAll(x => x.Key == key);
            this.m_stringLists.Add(new KeyValuePair<string, List<string>>(key, value));
        }

        /// <summary>
        /// Get a string list value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public IList<string> GetStringList(string key)
        {
            List<string> value;
            if (this.m_stringLists.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                // The stored list instance is returned, so changes made through the result reach
                // the store.
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a Hyperlink list value to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddHyperlinkList(string key, List<IHyperlink> value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("key can not be empty");
            }

            this.m_hyperlinkLists.RemoveAll(x => x.Key == key);
            this.m_hyperlinkLists.Add(new KeyValuePair<string, List<IHyperlink>>(key, value));
        }

        /// <summary>
        /// Get a hyperlink list value. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public IList<IHyperlink> GetHyperlinkList(string key)
        {
            List<IHyperlink> value;
            if (this.m_hyperlinkLists.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add a byte array to the store
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void AddBytes(string key, byte[] value)
        {
            // Only null or empty keys are rejected here, so a whitespace-only key is accepted for
            // bytes though every other type rejects it. The exception is ArgumentNullException
            // even for an empty key.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException(nameof(key));
            }

            this.m_bytes.RemoveAll(x => x.Key == key);
            this.m_bytes.Add(new KeyValuePair<string, byte[]>(key, value));
        }

        /// <summary>
        /// Get a byte array. If the value does not exist, returns null.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value or null if not found</returns>
        public byte[] GetBytes(string key)
        {
            byte[] value;
            if (this.m_bytes.ToDictionary(x => x.Key, y => y.Value).TryGetValue(key, out value))
            {
                // The stored array is returned, not a copy.
                return value;
            }

            return null;
        }

        /// <summary>
        /// Add all the values from the specified data store.
        /// existing keys are overwritten
        /// </summary>
        /// <param name="dataStore">dataStore with merge data</param>
        public void AddRange(IDataStore dataStore)
        {
            if (null == dataStore)
            {
                throw new ArgumentNullException(nameof(dataStore));
            }

            // Sources are read through their snapshot properties, so merging a store into itself
            // never changes a list while it is being enumerated. Incoming keys overwrite existing
            // ones of the same type. Each value goes through the typed Add method, so a
            // whitespace-only key in any type but Bytes throws partway through, leaving the types
            // already merged in place.
            dataStore.Strings.ToList().ForEach(x => this.AddString(x.Key, x.Value));
            dataStore.Bools.ToList().ForEach(x => this.AddBool(x.Key, x.Value));
            dataStore.Ints.ToList().ForEach(x => this.AddInt(x.Key, x.Value));
            dataStore.Longs.ToList().ForEach(x => this.AddLong(x.Key, x.Value));
            dataStore.Doubles.ToList().ForEach(x => this.AddDouble(x.Key, x.Value));
            dataStore.Hyperlinks.ToList().ForEach(x => this.AddHyperlink(x.Key, x.Value));
            dataStore.DateTimes.ToList().ForEach(x => this.AddDateTime(x.Key, x.Value));
            dataStore.StringLists.ToList().ForEach(x => this.AddStringList(x.Key, x.Value));
            dataStore.HyperlinkLists.ToList().ForEach(x => this.AddHyperlinkList(x.Key, x.Value));
            dataStore.Bytes.ToList().ForEach(x => this.AddBytes(x.Key, x.Value));
        }

        /// <summary>
        /// Remove the specified key
        /// </summary>
        /// <param name="key">key</param>
        public void RemoveKey(string key)
        {
            // The key is removed from every typed list, and a missing key is a no-op. A null key
            // doesn't throw; it removes only entries whose key is null.
            this.m_strings.RemoveAll(x => x.Key == key);
            this.m_bools.RemoveAll(x => x.Key == key);
            this.m_ints.RemoveAll(x => x.Key == key);
            this.m_longs.RemoveAll(x => x.Key == key);
            this.m_doubles.RemoveAll(x => x.Key == key);
            this.m_hyperlinks.RemoveAll(x => x.Key == key);
            this.m_dateTimes.RemoveAll(x => x.Key == key);
            this.m_stringLists.RemoveAll(x => x.Key == key);
            this.m_hyperlinkLists.RemoveAll(x => x.Key == key);
            this.m_bytes.RemoveAll(x => x.Key == key);
        }

        /// <summary>
        /// Remove a collection of keys
        /// </summary>
        /// <param name="keys">keys</param>
        public void RemoveKeys(string[] keys)
        {
            // keys must not be null. Duplicate or missing entries are harmless, since each key is
            // removed on its own.
            foreach (var key in keys)
            {
                this.RemoveKey(key);
            }
        }

        /// <summary>
        /// Clear the data store
        /// </summary>
        public void Clear()
        {
            // ExtensionData is left as it is, so unknown members from a received payload survive
            // Clear and are written again on serialization.
            this.m_strings.Clear();
            this.m_bools.Clear();
            this.m_ints.Clear();
            this.m_longs.Clear();
            this.m_doubles.Clear();
            this.m_hyperlinks.Clear();
            this.m_dateTimes.Clear();
            this.m_stringLists.Clear();
            this.m_hyperlinkLists.Clear();
            this.m_bytes.Clear();
        }
    }
}
