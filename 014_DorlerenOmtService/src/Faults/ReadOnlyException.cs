/*
 * An exception carrying one path, set in the constructor; the base message stays the default.
 */
using System;

namespace Dorleren.Omt.Service.Faults
{
    public class ReadOnlyException : Exception
    {
        public string Path { get; }

        public ReadOnlyException(string path)
        {
            Path = path;
        }
    }
}
