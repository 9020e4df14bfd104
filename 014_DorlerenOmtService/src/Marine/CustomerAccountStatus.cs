/*
 * Account download permission and status code, set once in the constructor and serialized through
 * a data contract.
 */
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Marine
{
    [DataContract]
    public class CustomerAccountStatus
    {
        /// <summary>
        /// The private readonly fields carry the DataMember attributes, so they are serialized as
        /// "CanDownload" then "StatusCode", and the getters only read them.
        /// </summary>
        [DataMember(Order = 0, Name = "CanDownload")]
        readonly bool m_canDownload;
        public bool CanDownload { get { return this.m_canDownload; } }
        [DataMember(Order = 1, Name = "StatusCode")]
        readonly CustomerAccountCode m_statusCode;
        public CustomerAccountCode StatusCode { get { return this.m_statusCode; } }
        public CustomerAccountStatus(bool canDownload, CustomerAccountCode statusCode)
        {
            this.m_canDownload = canDownload;
            this.m_statusCode = statusCode;
        }
    }
}
