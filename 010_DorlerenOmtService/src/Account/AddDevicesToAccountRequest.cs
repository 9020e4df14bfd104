/*
 * Names the unit ids to attach to the account found by customer guid within an account list. All
 * properties are plain settable values serialized in the member order shown, and ExtensionData
 * keeps unknown members across round trips.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Account
{
    [DataContract]
    public class AddDevicesToAccountRequest : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "AccountListId")]
        public string AccountListId
        {
            get;
            set;
        }

        [DataMember(Order = 1, Name = "CustomerGuid")]
        public string CustomerGuid
        {
            get;
            set;
        }

        [DataMember(Order = 2, Name = "UnitIds")]
        public List<uint> UnitIds
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
    }
}
