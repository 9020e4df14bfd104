/*
 * A detected item with an identifier, an enabled toggle and a processing flag; it reports changes
 * through property notifications.
 */
using System.ComponentModel;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection
{
    public interface IDetectedItemModel : INotifyPropertyChanged
    {
        string Identifier { get; }
        bool IsEnabled { get; set; }
        bool IsProcessing { get; }
    }
}
