using System;
using Networking.Omt.Dto.MarineChartService;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// View model for a chart.
    /// </summary>
    public class ChartItemViewModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Gets the chart.
        /// </summary>
        public Chart Chart { get; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// Gets a short description.
        /// </summary>
        public string ShortDescription { get; }

        /// <summary>
        /// Gets a value indicating whether an available update can be downloaded.
        /// </summary>
        public bool IsDownloadEnabled { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance represents a value that is recently arrived regardless of the installed state.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance represents an action currently being processed.
        /// </summary>
        public bool IsProcessing { get; set; }

        /// <summary>
        /// Gets a string representing the tool tip message.
        /// </summary>
        public string ToolTipMessage { get; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartItemViewModel"/> class.
        /// </summary>
        /// <param name="chart">the chart.</param>
        /// <param name="isDownloadEnabled"><c>true</c> if this chart can be downloaded.</param>
        /// <param name="isNew"><c>true</c> if this chart item is new from server and not downloaded.</param>
        /// <exception cref="ArgumentNullException">chart cannot be null</exception>
        public ChartItemViewModel(Chart chart, bool isDownloadEnabled, bool isNew)
        {
            // Chart is required because title and version are both read from it.
            if (chart == null)
            {
                throw new ArgumentNullException(nameof(chart));
            }

            Chart = chart;
            Title = chart.ProductName;
            // Formatted as major.minor, e.g. version 4 and 12 give "Version 4.12".
            ShortDescription = $"{Properties.Resources.Version} {chart.MajorVersion}.{chart.MinorVersion}";

            IsDownloadEnabled = isDownloadEnabled;
            IsNew = isNew;

            // The same text is the button content and its tooltip; when disabled it explains that
            // no compatible device is on the account, and ShowOnDisabled in the view keeps it
            // visible.
            ToolTipMessage = isDownloadEnabled
                ? Properties.Resources.Download
                : Properties.Resources.NoCompatibleDevicesOnAccount;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartItemViewModel"/> class.
        /// </summary>
        /// <param name="title">the title of the chart.</param>
        /// <param name="chartUpdate">the chart update instance representing the requested update.</param>
        /// <param name="isNew"><c>true</c> if this chart item is new from server and not downloaded.</param>
        /// <exception cref="ArgumentNullException">chartUpdate cannot be null</exception>
        public ChartItemViewModel(string title, ChartUpdate chartUpdate, bool isNew)
        {
            // This overload has no Chart to read the name from, so the title must be given.
            if (string.IsNullOrWhiteSpace(title))
            {
                throw new ArgumentException($"{nameof(title)} cannot be empty");
            }

            if (chartUpdate == null)
            {
                throw new ArgumentNullException(nameof(chartUpdate));
            }

            // Chart stays null and IsDownloadEnabled stays false here, so the button is disabled
            // and ToolTipMessage is null.
            Title = title;
            ShortDescription = $"{Properties.Resources.Version} {chartUpdate.MajorVersion}.{chartUpdate.MinorVersion}";

            IsNew = isNew;
            // Items built from an update start as processing.
            IsProcessing = true;
        }
    }
}
