using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement.Utilities
{
    /// <summary>
    /// The cellular data section of the utilities tab (CellularDataView), shown for devices that
    /// support cellular data.
    /// </summary>
    public class CellularDataViewModel : ViewModelBase
    {
    }
}
