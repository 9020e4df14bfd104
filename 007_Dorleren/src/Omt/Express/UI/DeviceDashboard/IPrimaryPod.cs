/*
 * A primary dashboard pod with a single callback for when it appears.
 */
namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public interface IPrimaryPod
    {
        void OnAppear();
    }
}
