namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Specifies settings for the function to continue installing a chart.
    /// </summary>
    public class ContinueChartInstallRequest
    {

    }
}
