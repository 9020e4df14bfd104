using System.Windows;
using Services.Analytics;

namespace Dorleren.Omt.Express.UI.Styles
{
    /// <summary>
    /// The resource dictionary of the program's images, merged into the application's resources at
    /// start. The views load their images by pack address, so it holds no keys of its own yet.
    /// </summary>
    public class Images : ResourceDictionary
    {
        public Images(IAnalyticsProvider telemetry)
        {
        }
    }
}
