/*
 * Describes a POST that activates content part numbers for a unit's hunt view in a given locale.
 * The identifiers go into the path and the part numbers go into the body.
 */
using System.Linq;
using Newtonsoft.Json;
using Dorleren.Omt.Service.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Dorleren.Omt.Service.Net.Dlc
{
    public class ActivateHuntViewDlcRequest : OmtRequestBase<ActivateHuntViewDlcResponse>
    {
        /// <summary>
        /// Not ignored for JSON, so it is the serialized payload field.
        /// </summary>
        public string[] ContentPartNumbers { get; set; }

        [JsonIgnore]
        public string HuntviewPartNumber { get; set; }
        [JsonIgnore]
        public string LocaleCode { get; set; }
        [JsonIgnore]
        public uint UnitId { get; set; }

        protected override MediaTypeWithQualityHeaderValue AcceptHeader { get; } = AcceptJson;
        protected override MediaTypeHeaderValue ContentTypeHeader { get; } = JsonContentType;

        protected override HttpMethod HttpMethod => HttpMethod.Post;

        /// <summary>
        /// UnitId 7, HuntviewPartNumber "P" and LocaleCode "L" give
        /// "Rce/ProtobufApi/units/7/huntview/P/activate/L".
        /// </summary>
        protected override string Url => string.Format("Rce/ProtobufApi/units/{0}/huntview/{1}/activate/{2}", UnitId, HuntviewPartNumber, LocaleCode);

        /// <summary>
        /// Equal means the same path and the same part numbers in the same order; SequenceEqual
        /// throws if either array is null.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ActivateHuntViewDlcRequest request &&
                   string.Equals(this.Url, request.Url) &&
                   this.ContentPartNumbers.SequenceEqual(request.ContentPartNumbers);
        }

        public override int GetHashCode() => (this.ContentPartNumbers.GetHashCode() * 397) ^ this.Url.GetHashCode();

    }
}
