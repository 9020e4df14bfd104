// Stand-in for Testably.Abstractions' RealFileSystem (that package is not served here; only its interface package is):
// the real file system of this machine, through System.IO.Abstractions' FileSystem.
namespace Testably.Abstractions
{
    public class RealFileSystem : System.IO.Abstractions.FileSystem
    {
    }
}
