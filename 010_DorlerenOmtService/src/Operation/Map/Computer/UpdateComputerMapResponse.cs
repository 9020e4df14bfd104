/*
 * Immutable data-contract result of a computer map update, holding a bundle name, an MSI path, a
 * TDB path and a list of unlocks. The constructor rejects null or empty strings and a null unlock
 * list. It copies the unlocks, so later changes to the caller's sequence don't reach this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    [DataContract]
    public class UpdateComputerMapResponse
    {
        /// <summary>
        /// The data members are private readonly fields that the serializer writes directly; the
        /// data-contract serializer does not run constructors when it deserializes, so the checks
        /// below hold only for objects built in code.
        /// </summary>
        [DataMember(Order = 0, Name = "BundleName")]
        private readonly string m_bundleName;
        [DataMember(Order = 1, Name = "MsiPath")]
        private readonly string m_msiPath;
        [DataMember(Order = 2, Name = "TdbPath")]
        private readonly string m_tdbPath;
        [DataMember(Order = 3, Name = "Unlocks")]
        private readonly List<Unlock> m_unlocks;

        public string BundleName => m_bundleName;
        public string MsiPath => m_msiPath;
        public string TdbPath => m_tdbPath;
        /// <summary>
        /// AsReadOnly wraps the stored list rather than copying it, so callers get a cheap view
        /// that cannot add or remove items.
        /// </summary>
        public IReadOnlyList<Unlock> Unlocks => m_unlocks.AsReadOnly();

        public UpdateComputerMapResponse(string bundleName, string msiPath, string tdbPath, IEnumerable<Unlock> unlocks)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                throw new ArgumentException("Bundle name cannot be empty.");
            }
            if (string.IsNullOrEmpty(msiPath))
            {
                throw new ArgumentException("MSI path cannot be empty.");
            }
            if (string.IsNullOrEmpty(tdbPath))
            {
                throw new ArgumentException("TDB path cannot be empty.");
            }
            if(unlocks == null)
            {
                throw new ArgumentNullException(nameof(unlocks));
            }

            m_bundleName = bundleName;
            m_msiPath = msiPath;
            m_tdbPath = tdbPath;
            m_unlocks = unlocks.ToList();
        }
    }
}
