/*
 * Defines the data-contract messages used to report errors and to ask about log submission.
 * ErrorEvent is the error payload, and ExceptionInfo is a serializable snapshot of an exception
 * chain. ErrorEvent and ExceptionInfo keep unrecognized members in ExtensionData, so a newer
 * payload survives a round trip through this code. The two request classes carry no contract
 * attributes and only group properties.
 */
using System;
using System.Runtime.Serialization;

namespace Dorleren.Omt.Service.Event
{
    [DataContract]
    public class SubmitLogsResponse
    {
        /// <summary>
        /// The serializer writes this private readonly field directly, so the value set by the
        /// constructor is the value that goes on the wire.
        /// </summary>
        [DataMember(Order = 0, Name = "HasLogsToSubmit")]
        private readonly bool m_hasLogsToSubmit;
        public bool HasLogsToSubmit { get { return m_hasLogsToSubmit; } }

        public SubmitLogsResponse(bool hasLogsToSubmit)
        {
            m_hasLogsToSubmit = hasLogsToSubmit;
        }
    }

    public class SubmitLogsRequest
    {
        public ErrorEvent ErrorEvent { get; set; }
        public string ReferenceCode { get; set; }
    }

    [DataContract]
    public class ErrorEvent : IExtensibleDataObject
    {
        [DataMember(Order = 0, Name = "ApplicationComponent")]
        public string ApplicationComponent { get; set; }

        [DataMember(Order = 1, Name = "ApplicationVersion")]
        public string ApplicationVersion { get; set; }

        /// <summary>
        /// The wire name is "TimeStamp" while the property is Timestamp. Other parties match on the
        /// Name given here, not on the property name.
        /// </summary>
        [DataMember(Order = 2, Name = "TimeStamp")]
        public DateTime Timestamp { get; set; }

        [DataMember(Order = 3, Name = "Message")]
        public string Message { get; set; }

        [DataMember(Order = 4, Name = "Culture")]
        public string Culture { get; set; }

        [DataMember(Order = 5, Name = "Error")]
        public ExceptionInfo Error { get; set; }

        #region Extra
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }

    public class ErrorEventRequest
    {
        public ErrorEvent ErrorEvent { get; set; }
    }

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

        public string Message
        {
            get { return m_message; }
        }

        public string StackTrace
        {
            get { return m_stackTrace; }
        }

        public string ExceptionType
        {
            get { return m_exceptionType; }
        }

        public ExceptionInfo InnerExceptionInfo { get { return m_innerExceptionInfo; } }

        #region Extra
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        /// <summary>
        /// Captures the message, the stack trace and the short type name (without namespace), then
        /// recurses on InnerException, so a chain of three exceptions yields three nested
        /// instances. Only the single InnerException link is followed at each level. A null
        /// argument throws ArgumentNullException.
        /// </summary>
        public ExceptionInfo(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            m_message = exception.Message;
            m_stackTrace = exception.StackTrace;
            m_exceptionType = exception.GetType().Name;

            if (exception.InnerException != null)
            {
                m_innerExceptionInfo = new ExceptionInfo(exception.InnerException);
            }
        }
    }
}
