/*
 * Data contract naming one unit to remove from an account, with an optional account list id and
 * customer guid.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract()]
    public class RemoveDeviceFromAccountRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "AccountListId", IsRequired = false)]
        public string AccountListId { get; set; }

        [DataMember(Order = 1, Name = "CustomerGuid", IsRequired = false)]
        public string CustomerGuid { get; set; }

        /// <summary>
        /// Being a UInt32, it deserializes as 0 if the element is missing.
        /// </summary>
        [DataMember(Order = 2, Name = "UnitId")]
        public UInt32 UnitId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
