namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown in cases where there are exceptions in a BLL server code and not covered by any other fault
    /// </summary>
    public class CustomServerErrorFault
    {
        private readonly string m_type;
        private readonly string m_message;
        private readonly string m_customerServerMessage;

        public string Type { get { return m_type; } }
        public string Message { get { return m_message; } }
        public string CustomServerMessage { get { return m_customerServerMessage; } }

        /// <summary>
        /// The parameterless form sets every field to an empty string rather than null; the other
        /// constructor stores its arguments as given, nulls included.
        /// </summary>
        public CustomServerErrorFault()
        {
            m_type = string.Empty;
            m_message = string.Empty;
            m_customerServerMessage = string.Empty;
        }

        public CustomServerErrorFault(string exceptionType, string exceptionMessage, string customMessage)
        {
            m_type = exceptionType;
            m_message = exceptionMessage;
            m_customerServerMessage = customMessage;
        }
    }
}
