/*
 * Request type that carries no data and has only an empty constructor.
 */
namespace Dorleren.Omt.Service.Marine
{
    public class ContinueChartInstallRequest
    {
        public ContinueChartInstallRequest()
        {
        }
    }
}
