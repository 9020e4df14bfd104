/*
 * An exception that only forwards a caller-supplied message to the base Exception.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }
    }
}
