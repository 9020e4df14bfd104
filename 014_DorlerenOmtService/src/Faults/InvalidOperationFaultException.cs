/*
 * An exception that only forwards a caller-supplied message to the base Exception.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class InvalidOperationFaultException : Exception
    {
        public InvalidOperationFaultException(string message) : base(message)
        {
        }
    }
}
