/*
 * Describes an authenticated DELETE of one queued device message by id, which reports success from
 * a plain-text boolean reply.
 */
using System.Net.Http;   
using System.Text;    
using System.Net.Http.Headers; 
using Newtonsoft.Json;      
using Dorleren.Omt.Util.Net.OAuth; 

namespace Dorleren.Omt.Service.Net.Connect
{
    public class RemoveAppFromConnectQueueRequest : SyncRequestBase<RemoveAppFromConnectQueueResponse>, IOAuthRequest
    {
        public long MessageId { get; set; }

        [JsonIgnore]
        public OAuthData OAuthData { get; set; }

        protected override HttpMethod HttpMethod => HttpMethod.Delete;

        /// <summary>
        /// With no ContentTypeHeader the base never builds a body, so MessageId travels only in
        /// this path.
        /// </summary>
        protected override string Url => $"device-service/devicemessage/message/{MessageId}";

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any case and ignores surrounding whitespace;
        /// anything else, such as "1", empty or JSON, leaves success false.
        /// </summary>
        public override RemoveAppFromConnectQueueResponse TranslateResponse(byte[] response)
        {
            bool.TryParse(Encoding.UTF8.GetString(response), out var success);

            if (success)
            {
                return new RemoveAppFromConnectQueueResponse { Success = true };
            }

            return new RemoveAppFromConnectQueueResponse { Success = false };
        }
    }
}
