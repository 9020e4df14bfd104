/*
 * Data contract naming a customer and the unit ids to add to that customer's account, with an
 * optional account list id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract()]
    public class AddDevicesToAccountRequest : IExtensibleDataObject
    {
        /// <summary>
        /// With IsRequired = false, a message without this element still deserializes.
        /// </summary>
        [DataMember(Order = 0, Name = "AccountListId", IsRequired = false)]
        public string AccountListId { get; set; }

        [DataMember(Order = 1, Name = "CustomerGuid")]
        public string CustomerGuid { get; set; }

        [DataMember(Order = 2, Name = "UnitIds")]
        public List<UInt32> UnitIds { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
