/*
 * An IOException subtype that carries a message and the exception that caused it.
 */
using System;
using System.IO;

namespace Dorleren.Omt.Express.UI.ErrorHandling
{
    public class FatalExpressException : IOException
    {
        public FatalExpressException(string message, Exception ex) : base(message, ex)
        {
        }
    }
}
