using System;
using System.Collections.Generic;
using System.Linq;
using Dorleren.Omt.Service.Operation.Dlc;

namespace Dorleren.Omt.Service.Operation.Map.Computer
{
    /// <summary>
    /// The response to a computer map update.
    /// </summary>
    public class UpdateComputerMapResponse
    {
        /// <summary>
        /// All three strings must be non-empty and the unlocks must be non-null. The unlocks are
        /// copied, so later changes to the caller's sequence are not seen.
        /// </summary>
        private readonly string m_bundleName;
        private readonly string m_msiPath;
        private readonly string m_tdbPath;
        private readonly List<Unlock> m_unlocks;

        /// <summary>
        /// Gets the bundle name.
        /// </summary>
        public string BundleName => m_bundleName;

        /// <summary>
        /// Gets a full path to the MSI file.
        /// </summary>
        public string MsiPath => m_msiPath;

        /// <summary>
        /// Gets a full path to the TDB file.
        /// </summary>
        public string TdbPath => m_tdbPath;

        /// <summary>
        /// Gets the unlocks for this map update.
        /// </summary>
        public IReadOnlyList<Unlock> Unlocks => m_unlocks.AsReadOnly();

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateComputerMapResponse"/> class.
        /// </summary>
        /// <param name="bundleName">The bundle name.</param>
        /// <param name="msiPath">A full path to the MSI file.</param>
        /// <param name="tdbPath">A full path to the TDB file.</param>
        /// <param name="unlocks">The unlocks for this map update.</param>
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

            if (unlocks == null)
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
