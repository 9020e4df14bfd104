/*
 * Exception type for ANT connections that fail, carrying only a message.
 */
namespace DeviceManagement.Ant;

public class AntConnectionFailedException : IOException
{
    public AntConnectionFailedException(string message) : base(message)
    { }
}
