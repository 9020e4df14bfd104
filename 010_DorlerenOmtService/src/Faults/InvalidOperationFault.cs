namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// This is the fault thrown when an invalid operation is attempted.  The usage/contract of this class and cases
    /// for its use may need to be defined/refined over time, but originally they are production cases where we encounter
    /// unexpected resource already in use errors on operations we expect to work.  The message field will contain friendlier
    /// client facing information.
    /// </summary>
    public class InvalidOperationFault
    {
        /// <summary>
        /// The message is meant for clients and is stored as given; null is not replaced with an
        /// empty string.
        /// </summary>
        private readonly string m_message;
        public string Message { get { return m_message; } }

        public InvalidOperationFault(string message)
        {
            m_message = message;
        }
    }
}
