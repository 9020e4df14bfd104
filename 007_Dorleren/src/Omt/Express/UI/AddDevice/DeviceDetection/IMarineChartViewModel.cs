/*
 * A detected item that also exposes a Gma string on top of the base members.
 */
namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public interface IMarineChartViewModel : IDetectedItemModel
    {
        string Gma { get; }
    }
}
