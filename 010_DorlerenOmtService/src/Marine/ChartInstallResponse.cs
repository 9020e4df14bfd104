/*
 * Serializable outcome of a chart install: a product name and the display devices reported as
 * unlocked, with the device list exposed read-only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Dorleren.Omt.Service.Device;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Represents the response when continue chart install.
    /// </summary>
    [DataContract]
    public class ChartInstallResponse
    {
        [DataMember(Order = 0, Name = "ProductName")]
        private readonly string m_productName;
        /// <summary>
        /// Serialized under the contract name UnlockedDevices; this field is not marked readonly,
        /// unlike the product name.
        /// </summary>
        [DataMember(Order = 1, Name = "UnlockedDevices")]
        private List<DisplayDevice> m_unlockedDevices;

        public string ProductName
        {
            get { return m_productName; }
        }

        public IReadOnlyList<DisplayDevice> UnlockedDevices
        {
            get
            {
                // Wraps the stored list without copying it, so callers can read it but cannot add
                // or remove devices through it.
                return m_unlockedDevices.AsReadOnly();
            }
        }
        
        public ChartInstallResponse(string productName, IEnumerable<DisplayDevice> unlockedDevices)
        {
            m_productName = productName;
            // Null becomes an empty list, so UnlockedDevices never wraps null when built here; a
            // non-null sequence is copied.
            m_unlockedDevices = unlockedDevices != null ? unlockedDevices.ToList() : new List<DisplayDevice>();
        }
    }
}
