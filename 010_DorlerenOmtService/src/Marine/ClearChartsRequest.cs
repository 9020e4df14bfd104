using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Request to clear charts
    /// </summary>
    [DataContract]
    public class ClearChartsRequest
    {
        /// <summary>
        /// A key or token used to identify the accounts to which the 
        /// charts will be cleared
        /// </summary>
        [DataMember]
        public string CustomerGuid { get; set; }
    }
}
