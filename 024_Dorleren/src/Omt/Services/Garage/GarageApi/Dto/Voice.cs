/*
 * Serializes a voice as a Content data contract that adds a list of preview URL strings, stored
 * and returned as given.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dorleren.Omt.Services.Garage.GarageApi.Dto.Contracts;
using Newtonsoft.Json;

namespace Dorleren.Omt.Services.Garage.GarageApi.Dto
{
    [DataContract(IsReference = true)]
    public class Voice : Content, IVoice, IContent
    {
        private List<string> previewUrls;

        /// <summary>
        /// The same list instance is returned and kept, so callers that change it change the
        /// object's serialized state.
        /// </summary>
        [DataMember(Name = "PreviewUrls", Order = 1)]
        public List<string> PreviewUrls
        {
            get
            {
                return this.previewUrls;
            }
            set
            {
                this.previewUrls = value;
            }
        }
    }
}
