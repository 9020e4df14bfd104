/*
 * Holds an account's customer GUID, device numbers, vessel name and country as an immutable
 * data-contract object that DataContractSerializer can write and read back, keeping unknown
 * members in ExtensionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Dorleren.Omt.Service.WhiteLabelCheckout;

namespace Dorleren.Omt.Service.Account
{
    [DataContract]
    [KnownType(typeof(Country))]
    public class Account : IAccount, IExtensibleDataObject
    {
        /// <summary>
        /// DataContractSerializer doesn't run the constructor when deserializing, so these fields
        /// come straight from the data and its null checks don't apply to them.
        /// </summary>
        [DataMember(Order = 0, Name = nameof(CustomerGuid))]
        private readonly String m_customerGuid;

        [DataMember(Order = 6, Name = nameof(Devices))]
        private readonly List<UInt32> m_devices;

        [DataMember(Order = 7, Name = nameof(VesselName))]
        private readonly String m_vesselName;

        [DataMember(Order = 8, Name = nameof(Country))]
        private readonly ICountry m_country;

        public String CustomerGuid => m_customerGuid;

        public IReadOnlyList<UInt32> Devices => m_devices.AsReadOnly();

        public String VesselName => m_vesselName;

        public ICountry Country => m_country;

        public ExtensionDataObject ExtensionData { get; set; }

        public Account(String customerGuid, IEnumerable<UInt32> devices, String vesselName, ICountry country)
        {
            m_customerGuid = customerGuid ?? throw new ArgumentNullException(nameof(customerGuid));
            devices = devices ?? Enumerable.Empty<UInt32>();
            // A List argument is stored by reference, so the caller's later changes to it show
            // through Devices; any other sequence is copied, and null becomes an empty list.
            m_devices = devices as List<UInt32> ?? devices.ToList();
            m_vesselName = vesselName ?? throw new ArgumentNullException(nameof(vesselName));
            m_country = country ?? throw new ArgumentNullException(nameof(country));
        }
    }
}
