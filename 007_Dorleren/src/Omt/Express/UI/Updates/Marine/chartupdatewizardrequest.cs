/*
 * Carries the account, chart, chart images, display name and NMaps support flag needed to start
 * the chart update wizard; it holds no logic.
 */
using Dorleren.Omt.Service.Account;
using Dorleren.Omt.Service.Marine;
using Networking.Omt.Dto.MarineChartService;
using System.Collections.Generic;
using IChartInfo = Networking.Omt.Dto.MarineChartService.IChartInfo;
using ChartImage = Dorleren.Omt.Service.Marine.ChartImage;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    /// <summary>
    /// Data class for objects needed to start Chart Update Wizard
    /// </summary>
    public class ChartUpdateWizardRequest
    {
        public IAccount Account { get; set; }

        public IChartInfo Chart { get; set; }

        /// <summary>
        /// No default collection is supplied, so this stays null unless the creator sets it.
        /// </summary>
        public IEnumerable<ChartImage> ChartImages { get; set; }

        public string ChartName { get; set; }

        public bool DoesAccountSupportsNMaps { get; set; }
    }
}
