using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Dorleren.Omt.Service.Faults
{
    /// <summary>
    /// It's not clear if throwing service WCF service faults will add significant value over throwing fault exceptions
    /// (or OperationalExceptions now) but for now this simple class can serve to re-inforce a base class for faults and
    /// to consolodate the fault types in one place for the types of faults we expect.
    /// </summary>
    public class ServiceFault
    {
        private readonly Type m_type;
        private readonly string m_name;
        private readonly string m_message;
        private readonly string m_stackTrace;
        private readonly IEnumerable<ServiceFault> m_innerFaults;

        public Type FaultType
        {
            get { return m_type; }
        }

        public string Name
        {
            get { return m_name; }
        }

        public string Message
        {
            get { return m_message; }
        }

        public string StackTrace
        {
            get { return m_stackTrace; }
        }

        public IEnumerable<ServiceFault> InnerFaults
        {
            get { return m_innerFaults; }
        }

        /// <summary>
        /// The fault type is given by the caller and is not derived from the exception.
        /// </summary>
        public ServiceFault(Type type, Exception ex, IEnumerable<ServiceFault> faults = null)
        {
            m_type = type;
            // Only the exception's short type name, message and stack trace are kept, so the fault
            // can be passed on without the exception object itself.
            m_name = ex.GetType().Name;
            m_message = ex.Message;
            m_stackTrace = ex.StackTrace;
            // Inner faults are never null; a missing list becomes an empty sequence, so callers
            // can enumerate without checking.
            m_innerFaults = faults ?? Enumerable.Empty<ServiceFault>();
        }

        public enum Type
        {
            WebRequest,
            IO,
            Aggregate
        }
    }
}
