/*
 * Carries the same account, chart, images, name and NMaps flag as ChartUpdateWizardRequest, here
 * for the SD card selection step.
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
    /// Every property is a plain settable value with no validation.
    /// </summary>
    public class MarineSdCardSelectionRequest
    {
        public IAccount Account { get; set; }

        public IEnumerable<ChartImage> ChartImages { get; set; }

        public IChartInfo Chart { get; set; }

        public string ChartName { get; set; }

        public bool DoesAccountSupportsNMaps { get; set; }
    }
}
