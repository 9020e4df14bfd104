namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// A page that needs its device connected and ready: navigation asks for the connection first.
    /// </summary>
    public interface IRequiresDeviceConnection
    {
    }
}
