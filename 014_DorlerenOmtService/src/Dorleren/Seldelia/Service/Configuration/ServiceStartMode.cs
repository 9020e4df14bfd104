/*
 * Reuses the library's numeric start modes so values cast both ways; Unknown takes 5, outside
 * them.
 */
namespace Dorleren.Omt.Service.Configuration
{
    public enum ServiceStartMode
    {
        Automatic = (int)System.ServiceProcess.ServiceStartMode.Automatic,
        Manual = (int)System.ServiceProcess.ServiceStartMode.Manual,
        Disabled = (int)System.ServiceProcess.ServiceStartMode.Disabled,
        Unknown = 5
    }
}
