using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Download.Util
{
   /// <summary>
   /// This is a thread safe implementation of a lookup in .NET.
   /// The approach taken is adapted from ConcurrentDictionary
   /// to work like Lookup in LINQ.
   /// </summary>
   public class ConcurrentLookup<TKey,TValue>  : IEnumerable<KeyValuePair<TKey,ConcurrentBag<TValue>>>
   {
      private readonly ConcurrentDictionary<TKey, ConcurrentBag<TValue>> m_lookup;

      public ConcurrentLookup()
      {
         m_lookup = new ConcurrentDictionary<TKey, ConcurrentBag<TValue>>();
      }

      public ConcurrentLookup(IEqualityComparer<TKey> comparer)
      {
         m_lookup = new ConcurrentDictionary<TKey, ConcurrentBag<TValue>>(comparer);
      }

      public void Add(TKey key, TValue value)
      {
         // If the key exists, the value goes into a copy of its existing bag. Duplicates are kept.
         m_lookup.AddOrUpdate(key, new ConcurrentBag<TValue> {value}, (k, v) =>
         {
            var kept = new ConcurrentBag<TValue>(v);
            kept.Add(value);
            return kept;
         });
      }

      public IEnumerable<TValue> Get(TKey key)
      {
         // A missing key gives an empty sequence rather than an exception.
         if (!m_lookup.TryGetValue(key, out ConcurrentBag<TValue> value)) {
            return Enumerable.Empty<TValue>();
         }

         if (value == null)
         {
            return Enumerable.Empty<TValue>();
         }

         return value.AsEnumerable();
      }

      /// <summary>
      /// Builds a new bag without every item equal to the value, so all duplicates go. If the key
      /// is absent, the key is added with an empty bag.
      /// </summary>
      public void Remove(TKey key, TValue value)
      {
         var newBag = new ConcurrentBag<TValue>();
         m_lookup.AddOrUpdate(key, newBag, (k, v) =>
         {
            var kept = new ConcurrentBag<TValue>();
            foreach (var item in v)
            {
               if (!Equals(item, value)) { kept.Add(item); }
            }
            return kept;
         });
      }

      /// <summary>
      /// Removes all values associated with the key.
      /// </summary>
      public bool TryRemove(TKey key)
      {
         ConcurrentBag <TValue> lookup;
         return m_lookup.TryRemove(key, out lookup);
      }

      /// <summary>
      /// Add or replaces the value of the key with the specified value.
      /// </summary>
      /// <param name="key">The key to lookup.</param>
      /// <param name="add">The value to add.</param>
      public void AddOrReplace(TKey key, TValue add, IEqualityComparer<TValue> comparer)
      {
         // Drops every value the comparer finds equal to add, then appends add once. An absent key
         // gets a bag holding only add.
         m_lookup.AddOrUpdate(key, new ConcurrentBag<TValue> {add}, (k, v) =>
         {
            var newBag = new ConcurrentBag<TValue>();
            foreach (var value in v)
            {
               if (comparer.Equals(value,add)) continue;
               newBag.Add(value);
            }
            newBag.Add(add);
            return newBag;
         });
      }

      /// <summary>
      /// Yields the live bags, so changes callers make to them change the lookup.
      /// </summary>
      public IEnumerator<KeyValuePair<TKey, ConcurrentBag<TValue>>> GetEnumerator()
      {
         return m_lookup.GetEnumerator();
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }
   }
}
