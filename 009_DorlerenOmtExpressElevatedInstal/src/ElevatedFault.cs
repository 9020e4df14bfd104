/*
 * Serializable snapshot of an exception, sent as the typed fault of the elevated service. It gives
 * the client the exception's type name, message, stack trace and Data, plus an optional chain of
 * inner faults.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Express.ElevatedInstallerApi
{
    [DataContract]
    public class ElevatedFault
    {
        /// <summary>
        /// DataContractSerializer reads and writes these private readonly fields directly, so the
        /// getter-only properties are filled on the receiving side.
        /// </summary>
        [DataMember(Order = 0, Name = "Name")]
        private readonly string m_name;
        public string Name => m_name;

        [DataMember(Order = 1, Name = "Message")]
        private readonly string m_message;
        public string Message => m_message;

        [DataMember(Order = 2, Name = "StackTrace")]
        private readonly string m_stackTrace;
        public string StackTrace => m_stackTrace;

        [DataMember(Order = 3, Name = "InnerFault")]
        private readonly ElevatedFault m_innerFault;
        public ElevatedFault InnerFault => m_innerFault;

        [DataMember(Order = 4, Name = "Data")]
        private readonly System.Collections.IDictionary m_data;
        public System.Collections.IDictionary Data => m_data;

        /// <summary>
        /// The inner fault is not taken from ex.InnerException, so the caller must build any chain
        /// itself.
        /// </summary>
        public ElevatedFault(Exception ex, ElevatedFault innerFault = null)
        {
            // This is the short type name only, without its namespace.
            m_name = ex.GetType().Name;
            m_message = ex.Message;
            m_stackTrace = ex.StackTrace;
            m_innerFault = innerFault;
            m_data = ex.Data;
        }
    }
}
