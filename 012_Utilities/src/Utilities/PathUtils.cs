/*
 * Returns a folder named after the running executable, without its extension, under a fixed folder
 * in local application data, and creates it if it is absent.
 */
namespace Utilities;

public class PathUtils
{
    public static string GetAppDataPath()
    {
        var exeName = Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
        var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dorleren",
            exeName);
        Directory.CreateDirectory(path);
        return path;
    }
}
