using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;

namespace Dorleren.Omt.Service.Utility
{
    /// <summary>
    /// Helpers that merge completed update data into a device data store.
    /// </summary>
    public class DataStores
    {
        internal const string CompletedUpdatesKey = "CompletedUpdates";
        internal const string InstalledPartNumbersKey = "InstalledPartNumbers";

        /// <summary>
        /// Creates a <see cref="IDataStore"/> to report to a device that an update has been completed. This function updates existing data stores
        /// will include existing data without overwriting the data that already exists.  The current datastore cannot be passed in as <c>null</c>.
        /// </summary>
        /// <param name="currentDataStore">The currently reported complete updated to the device represented as a <seealso cref="DataStore"/>.</param>
        /// <param name="updateKeys">Update keys associated with all completed updates.</param>
        /// <param name="partNumbers">Part numbers associated with all installed updates.</param>
        /// <returns>Returns an appropriate <see cref="IDataStore"/> to report to a device that an update is complete.</returns>
        public static IDataStore CreateCompletedUpdatesStore(DataStore currentDataStore, List<IUpdateKey> updateKeys, List<string> partNumbers)
        {
            // A null or empty list leaves that key untouched, and the incoming store is changed in
            // place and returned.
            if (updateKeys != null && updateKeys.Any())
            {
                // New ids come before existing ones and Distinct keeps the first occurrence, so
                // for new [B, C] and stored [A, B] the result is [B, C, A].
                var updateIdsToSet = updateKeys.Select(x => x.Id).ToList();

                // keep the other items
                var existingUpdates = currentDataStore.GetStringList(CompletedUpdatesKey);
                // A missing key returns null here and is treated as no prior entries.
                if (existingUpdates != null)
                {
                    updateIdsToSet.AddRange(existingUpdates);
                }

                currentDataStore.AddStringList(CompletedUpdatesKey, updateIdsToSet.Distinct().ToList());
            }

            if (partNumbers != null && partNumbers.Any())
            {
                var partNumbersToSet = partNumbers.ToList();
                var existingPartNumbers = currentDataStore.GetStringList(InstalledPartNumbersKey);
                if (existingPartNumbers != null)
                {
                    partNumbersToSet.AddRange(existingPartNumbers);
                }

                currentDataStore.AddStringList(InstalledPartNumbersKey, partNumbersToSet.Distinct().ToList());
            }

            return currentDataStore;
        }
    }
}
