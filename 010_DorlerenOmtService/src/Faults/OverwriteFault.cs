/*
 * Fault listing the paths involved in an overwrite; the list is fixed once constructed.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dorleren.Omt.Service.Faults
{
    public class OverwriteFault
    {
        private readonly List<string> m_paths;

        public IReadOnlyList<string> Paths
        {
            get { return m_paths.AsReadOnly(); }
        }

        /// <summary>
        /// Calling with no arguments gives an empty array, and an explicit null becomes an empty
        /// list, so Paths never wraps null.
        /// </summary>
        public OverwriteFault(params string[] paths)
        {
            m_paths = paths != null ? paths.ToList() : new List<string>();
        }

    }
}
