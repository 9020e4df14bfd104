/*
 * Shows one SD card map update for review. The constructor reads the first map of the update
 * response for its name, major.minor version and total size, and keeps the install command
 * supplied by its creator. A duration estimate is then computed in the background and published
 * through EstimatedDuration when ready. Instances come from an Autofac Owned factory, so the
 * holder of the Owned wrapper controls their disposal.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Util;
using Microsoft.Extensions.Logging;
using Autofac.Features.OwnedInstances;
using Networking.Omt.Dto.SdCardUpdateService;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public class UpdatableSdMapDetailsViewModel : ViewModelBase, INavigateAware
    {
        /// <summary>
        /// Autofac fills the other constructor parameters; the caller supplies only the update
        /// response and the command to run on install.
        /// </summary>
        public delegate Owned<UpdatableSdMapDetailsViewModel> Factory(SdCardUpdateResponse update, ICommand installCommand);

        private readonly ILogger<UpdatableSdMapDetailsViewModel> _logger;
        private readonly IOperationEstimationCalculator _operationEstimationCalc;
        private readonly long _updateSize;
        private TimeSpan? _estimatedDuration;

        public UpdatableSdMapDetailsViewModel(ILogger<UpdatableSdMapDetailsViewModel> logger,
            UpdatableSdCard updatableSdCard,
            SdCardUpdateResponse update,
            ICommand installCommand,
            IOperationEstimationCalculator operationEstimationCalc)
        {
            _logger = logger;
            _operationEstimationCalc = operationEstimationCalc;

            // Sum of the first deliverable option's size over every file in the first map. An
            // empty Maps array makes the constructor throw IndexOutOfRangeException.
            _updateSize = update.Maps[0].Files
                .Sum(i => i.DeliverableOptions[0].SizeInBytes);

            DisplayName = update.Maps[0].DisplayName;
            Version = new Version(update.Maps[0].Release.MajorVersion,
                update.Maps[0].Release.MinorVersion).ToString();
            UpdateSize = UnitConverter.ParseDisplaySize(_updateSize);

            InstallCommand = installCommand;

            // Started without awaiting, so the constructor returns before the estimate exists;
            // LoadAsync catches its own exceptions.
            LoadAsync();
        }

        public string DisplayName { get; }

        public string Version { get; }

        public string UpdateSize { get; }

        public TimeSpan? EstimatedDuration
        {
            get => _estimatedDuration;
            private set => Set(ref _estimatedDuration, value);
        }

        public ICommand InstallCommand { get; }

        /// <summary>
        /// Same estimate as the dashboard: download time plus size divided by the copy rate in
        /// bytes per second. On failure a warning is logged and EstimatedDuration stays null.
        /// </summary>
        private async Task LoadAsync()
        {
            try
            {
                TimeSpan networkEstimation =
                    await _operationEstimationCalc.GetDownloadEstimationAsync(_updateSize);
                double estimatedCopyRate = _operationEstimationCalc.GetEstimatedSdCardCopyRate();
                TimeSpan installEstimation = TimeSpan.FromSeconds(_updateSize / estimatedCopyRate);

                EstimatedDuration = networkEstimation + installEstimation;
            }
            catch (Exception ex)
            {
                _logger.LogWarning(ex, "Unable to determine Updatable SD Card map update estimated duration");
            }
        }

        #region INavigateAware

        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

        public bool CanGoBack => true;

        public bool CanGoBackToRoot => true;

        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }

        #endregion
    }
}
