using System.Collections.Generic;
using Dorleren.Omt.Service.Account;

namespace Dorleren.Omt.Service.Marine
{
    /// <summary>
    /// Specifies settings for the function to install a chart.
    /// </summary>
    public class ChartInstallRequest
    {
        public IAccount Account { get; set; }
        /// <summary>
        /// Plain settable properties with no checks; ChartImages has no default and stays null
        /// unless set.
        /// </summary>
        public List<ChartImage> ChartImages { get; set; }
        public string InstallPath { get; set; }
        public bool DoesAccountSupportNMaps { get; set; }
        public bool AllowOverwrite { get; set; }
        /// <summary>
        /// Info about the chart to install.
        /// </summary>
        public IChartInfo ChartInfo { get; set; }
        /// <summary>
        /// Optional, pre-cached info about the product, which can speed up installation.
        /// </summary>
        public string ProductName { get; set; }
    }
}
