/*
 * Serializes a collection as a Content data contract that adds a list of item ids and an items URL
 * string; both properties store and return values as given, with no checks.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts;

namespace Dorleren.Omt.Services.Garage.GarageApi.Dto
{
    /// <summary>
    /// IsReference keeps object identity, so one instance reached twice is written once and then
    /// referenced.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Collection : Content, ICollection, IContent
    {
        private List<int> collectionItemIds;

        private string itemsUrl;

        /// <summary>
        /// The Order values set the sequence of this class's own members, which follow the
        /// inherited ones.
        /// </summary>
        [DataMember(Name = "CollectionItemIds", Order = 1)]
        public List<int> CollectionItemIds
        {
            get
            {
                return this.collectionItemIds;
            }
            set
            {
                this.collectionItemIds = value;
            }
        }

        [DataMember(Name = "ItemsUrl", Order = 2)]
        public string ItemsUrl
        {
            get
            {
                return this.itemsUrl;
            }
            set
            {
                this.itemsUrl = value;
            }
        }
    }
}
