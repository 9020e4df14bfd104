using System.IO;

namespace DeviceManagement.RenbeDex;

/// <summary>
/// A file transfer that the device's native link reported as failed.
/// </summary>
internal class RenbeDexFileTransferException : IOException
{
    public RenbeDexFileTransferException(string message) : base(message)
    {
    }
}
