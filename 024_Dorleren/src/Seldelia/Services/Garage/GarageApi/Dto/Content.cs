/*
 * Defines the shared data-contract shape for content items, serialized by both the data contract
 * serializer and Json.NET. The KnownType list lets the data contract serializer rebuild a
 * Collection, Voice, Vehicle or Dashboard from a Content-typed member. IsReference keeps a shared
 * instance as one object rather than a copy.
 */
using System;
using System.Runtime.Serialization;
using Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts;
using Newtonsoft.Json;

namespace Dorleren.Omt.Services.Garage.GarageApi.Dto
{
    /// <summary>
    /// Generic Media Type. This exist to allow serialization by checking the
    /// value therein for deciphering into the appropriate type
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(Collection))]
    [KnownType(typeof(Voice))]
    [KnownType(typeof(Vehicle))]
    [KnownType(typeof(Dashboard))]
    public abstract class Content : IContent
    {
        /// <summary>
        /// ContentType is written by the data contract serializer but left out of Json.NET output,
        /// because JsonIgnore takes precedence over DataMember there.
        /// </summary>
        [JsonIgnore]
        [DataMember(Name = "ContentType", Order = 1)]
        public string ContentType { get; set; }

        /// <summary>
        /// Members are emitted by Order, not declaration order, so Description (10) follows
        /// LongDescription (9) and precedes UpdatedDate (11).
        /// </summary>
        [DataMember(Name = "Description", Order = 10)]
        public string Description { get; set; }

        [DataMember(Name = "DisplayName", Order = 2)]
        public string DisplayName { get; set; }

        [DataMember(Name = "DownloadMd5", Order = 3)]
        public string DownloadMd5 { get; set; }

        [DataMember(Name = "DownloadUrl", Order = 4)]
        public string DownloadUrl { get; set; }

        [DataMember(Name = "FileSize", Order = 5)]
        public long FileSize { get; set; }

        [DataMember(Name = "Id", Order = 6)]
        public int Id { get; set; }

        [DataMember(Name = "ImageUrl", Order = 7)]
        public string ImageUrl { get; set; }

        [DataMember(Name = "IsFeatured", Order = 8)]
        public bool IsFeatured { get; set; }

        [DataMember(Name = "LongDescription", Order = 9)]
        public string LongDescription { get; set; }

        [DataMember(Name = "UpdatedDate", Order = 11)]
        public DateTime UpdatedDate { get; set; }
    }
}
