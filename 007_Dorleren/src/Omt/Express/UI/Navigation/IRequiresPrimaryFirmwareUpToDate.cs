namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// A page that needs the device's pending primary firmware applied: navigation asks for it first.
    /// </summary>
    public interface IRequiresPrimaryFirmwareUpToDate
    {
    }
}
