/*
 * Exception that operation code throws for failures it detects itself, such as a device file that
 * is missing.
 */
using System;

namespace Operations
{
    public class OperationException : Exception
    {
        public OperationException()
        {
        }

        public OperationException(string message) : base(message)
        {
        }
    }
}
