/*
 * Holds a chart's product name and image location for display, using a packaged default chart
 * graphic when the given location is null, empty or whitespace.
 */
using System.IO;

namespace Dorleren.Omt.Express.UI.Marine
{
    public class DisplayChartViewModel
    {
        public string ProductName { get; }

        public string GraphicUrl { get; }

        public DisplayChartViewModel(
            string productName,
            string graphicUrl)
        {
            this.ProductName = productName;
            this.GraphicUrl = string.IsNullOrWhiteSpace(graphicUrl) 
                ? Path.Combine("pack://application:,,,/Resources/Graphics/", "DefaultGraphics_Chart.png")
                : graphicUrl;
        }
    }
}
