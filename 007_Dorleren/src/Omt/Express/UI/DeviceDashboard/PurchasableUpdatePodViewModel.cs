using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    /// <summary>
    /// Primary tile of the updates that can be bought for the device, shown beside the queue tile.
    /// </summary>
    public class PurchasableUpdatePodViewModel : ViewModelBase, IPrimaryPod
    {
        public void OnAppear()
        {
        }
    }
}
