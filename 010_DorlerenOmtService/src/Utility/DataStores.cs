/*
 * Merges update key Ids and part numbers into string lists that a data store holds under two fixed
 * keys. It mutates the store passed in and returns that same store.
 */
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update.Map;
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Utility
{
    public class DataStores
    {
        internal const string CompletedUpdatesKey = "CompletedUpdates";
        internal const string InstalledPartNumbersKey = "InstalledPartNumbers";

        public static IDataStore CreateCompletedUpdatesStore(DataStore currentDataStore, List<Update.IUpdateKey> updateKeys, List<string> partNumbers = null)
        {
            // A null or empty input leaves that stored list untouched. Otherwise currentDataStore
            // must be non-null.
            if(updateKeys != null && updateKeys.Any())
            {
                var keyList = updateKeys.Select(x => x.Id).ToList();

                IList<string> updateList = currentDataStore.GetStringList (CompletedUpdatesKey);
                if (updateList != null)
                {
                    keyList.AddRange (updateList);
                }

                // New values come before stored ones, and Distinct keeps first occurrences. Stored
                // ["a","b"] plus new ["b","c"] becomes ["b","c","a"].
                currentDataStore.AddStringList (CompletedUpdatesKey, keyList.Distinct().ToList());
            }

            if (partNumbers != null && partNumbers.Any())
            {
                var partNumberList = partNumbers.ToList();

                IList<string> whiteList = currentDataStore.GetStringList (InstalledPartNumbersKey);
                if (whiteList != null)
                {
                    partNumberList.AddRange (whiteList);
                }

                // Part numbers follow the same merge and ordering rule.
                currentDataStore.AddStringList (InstalledPartNumbersKey, partNumberList.Distinct().ToList());
            }

            return currentDataStore;
        }
    }
}
