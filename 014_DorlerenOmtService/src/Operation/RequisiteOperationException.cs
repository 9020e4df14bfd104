namespace Dorleren.Omt.Service.Operation
{
    using System;

    /// <summary>
    /// Used to denote that the operation failed because of a prerequisite operation error. This exception is a
    /// catch all operation for a failure to start an operation or complete it based on a different operation completion.
    /// </summary>
    public class RequisiteOperationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequisiteOperationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public RequisiteOperationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequisiteOperationException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The inner.</param>
        public RequisiteOperationException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
