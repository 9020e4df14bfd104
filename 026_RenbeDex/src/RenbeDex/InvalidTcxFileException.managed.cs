/*
 * Declares an IOException subclass that adds no data or message.
 */
namespace RenbeDex
{
    public class InvalidTcxFileException : System.IO.IOException
    {
        public InvalidTcxFileException() { }
    }
}
