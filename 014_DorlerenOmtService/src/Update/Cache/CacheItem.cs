/*
 * Records a cached value, the moment it was stored and an optional exception to rethrow in place
 * of the value. All three are data members, so the private setters are still filled by contract
 * serialization.
 */
namespace Dorleren.Omt.Service.Update.Cache
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    internal class CacheItem<T>
    {
        [DataMember]
        public T Response { get; private set; }

        [DataMember]
        public DateTime TimeStamp { get; private set; }

        [DataMember]
        public Exception Exception { get; private set; }

        public CacheItem(T response, DateTime timeStamp, Exception ex)
        {
            Response = response;
            TimeStamp = timeStamp;
            Exception = ex;
        }
    }
}
