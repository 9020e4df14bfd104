/*
 * Holds one locale's display name and description as a reference-preserving data contract.
 */
using System.Runtime.Serialization;
using Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts;

namespace Dorleren.Omt.Services.Garage.GarageApi.Dto
{
    [DataContract(IsReference = true)]
    public class Translation : ITranslation
    {
        /// <summary>
        /// Order puts LocaleCode first and Description last, regardless of declaration order.
        /// </summary>
        [DataMember(Name = "Description", Order = 3)]
        public string Description { get; set; }

        [DataMember(Name = "DisplayName", Order = 2)]
        public string DisplayName { get; set; }

        [DataMember(Name = "LocaleCode", Order = 1)]
        public string LocaleCode { get; set; }
    }
}
