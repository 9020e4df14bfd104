/*
 * Captures an exception as a serializable chain of message, stack trace, type name and,
 * recursively, its inner exception, each in a fixed data-member order. The fields are readonly and
 * set only by the constructor, so the getters expose a snapshot taken at construction.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Event
{
    [DataContract]
    public class ExceptionInfo : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "Message")]
        private readonly string m_message;
        [DataMember(Order = 1, Name = "StackTrace")]
        private readonly string m_stackTrace;
        [DataMember(Order = 2, Name = "ExceptionType")]
        private readonly string m_exceptionType;
        [DataMember(Order = 3, Name = "InnerExceptionInfo")]
        private readonly ExceptionInfo m_innerExceptionInfo;

        public string Message { get { return m_message; } }

        public string StackTrace { get { return m_stackTrace; } }

        public string ExceptionType { get { return m_exceptionType; } }

        public ExceptionInfo InnerExceptionInfo { get { return m_innerExceptionInfo; } }

        public ExtensionDataObject ExtensionData { get; set; }

        public ExceptionInfo(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            m_message = exception.Message;
            m_stackTrace = exception.StackTrace;
            // GetType().Name gives the short type name without its namespace, for example
            // "ArgumentNullException".
            m_exceptionType = exception.GetType().Name;
            // The recursion follows InnerException until it is null, so an exception with two
            // nested inner exceptions becomes three linked ExceptionInfo objects.
            if (exception.InnerException != null)
                m_innerExceptionInfo = new ExceptionInfo(exception.InnerException);
        }
    }
}
