/*
 * An exception with no data of its own, built only with the default base message.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class ComputerTimeException : Exception
    {

        public ComputerTimeException() : base()
        {
        }
    }
}
