/*
 * Builds the dialog shown after map requests fail to transfer to the device. At construction it
 * sorts the failed requests into per-location lists of install, update and remove lines for
 * display. Retry checks whether device communication is ready, falling back to a not-connected
 * modal. It then closes the dialog with that outcome as the boolean result. Close cancels the
 * dialog through the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Service.Device;
using GalaSoft.MvvmLight;
using NLog;
using Operations.Map;
using UI = Dorleren.Omt.Express.UI;
using R = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// This viewModel handles the situations where a project fails to be transferred to
    /// the device due to permissions or data storage issues.
    /// </summary>
    public class OptionalMapsTransferErrorViewModel : UI.Navigation.DialogViewModelBase<bool>
    {
        #region Static Fields
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Private Fields

        private readonly IClientDevice m_device;

        private readonly INavigationService m_navService;

        /// <summary>
        /// Read once, by SortFailedMaps during construction. Later changes to the passed list do
        /// not affect Results.
        /// </summary>
        private readonly IEnumerable<UniversalMapRequest> m_failedMaps;

        private readonly IDeviceService m_deviceService;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the result of the dialog, passed to the registered
        /// method that is to be called once the dialog has closed.
        /// </summary>
        public Results Results { get; set; }

        /// <summary>
        /// Command that when executed checks the connection to the device and closes the dialog
        /// with the outcome.
        /// </summary>
        public AsyncCommand RetryCommand { get; }

        /// <summary>
        /// Command that cancels the dialog.
        /// </summary>
        public ICommand CloseCommand { get; }

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OptionalMapsTransferErrorViewModel class.
        /// </summary>
        public OptionalMapsTransferErrorViewModel(IClientDevice device, INavigationService navService, IDeviceService deviceService, List<UniversalMapRequest> failedMaps)
        {
            this.m_device = device ?? throw new ArgumentNullException(nameof(device));
            this.m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            this.m_failedMaps = failedMaps ?? throw new ArgumentNullException(nameof(failedMaps));
            this.m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            this.RetryCommand = new AsyncCommand(this.Retry);
            // SortFailedMaps runs last, after every dependency check has passed, so Results is
            // filled before the view binds to it.
            this.CloseCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.CancelDialog);

            this.SortFailedMaps();
        }
        #endregion

        #region Navigation
        private void SortFailedMaps()
        {
            // All six lists start empty and both flags start false. The view therefore gets empty
            // lists, never nulls, when nothing failed for a location.
            this.Results = new Results()
            {
                UpdateOptionsInternal = new List<string>(),
                InstallOptionsInternal = new List<string>(),
                RemoveOptionsInternal = new List<string>(),
                UpdateOptionsSd = new List<string>(),
                InstallOptionsSd = new List<string>(),
                RemoveOptionsSd = new List<string>(),
                AnyInternalOptions = false,
                AnySdOptions = false
            };

            foreach (var f in m_failedMaps)
            {
                // Moves are listed with installs for their target location. Each non-None action
                // also sets the flag for its location. None is skipped, and any other action value
                // adds nothing.
                switch (f.MapAction)
                {
                    case MapAction.InstallInternal:
                    case MapAction.MoveToInternal:
                        this.Results.InstallOptionsInternal.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnyInternalOptions = true;
                        break;
                    case MapAction.InstallRemovable:
                    case MapAction.MoveToRemovable:
                        this.Results.InstallOptionsSd.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnySdOptions = true;
                        break;
                    case MapAction.UpdateInternal:
                        this.Results.UpdateOptionsInternal.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnyInternalOptions = true;
                        break;
                    case MapAction.UpdateRemovable:
                        this.Results.UpdateOptionsSd.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnySdOptions = true;
                        break;
                    case MapAction.UninstallInternal:
                        this.Results.RemoveOptionsInternal.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnyInternalOptions = true;
                        break;
                    case MapAction.UninstallRemovable:
                        this.Results.RemoveOptionsSd.Add(this.GetDisplayString(f.Option.GetDisplayNameWithVersion(f.Map.Release)));
                        this.Results.AnySdOptions = true;
                        break;
                    case MapAction.None:
                        break;
                }
            }
        }

        public string GetDisplayString(string displayNameWithVersion)
        {
            // Each line is a bullet, the localized map label, then the option's name with the
            // release version. For example, a name "X v2" becomes the bullet, the label and "X
            // v2".
            return $"•    {R.MapLabel} {displayNameWithVersion}";
        }

        /// <summary>
        /// Executed when the "Retry" button (or equivilant) is executed. This
        /// re-establishes a valid connection to the device, if able, then closes
        /// the dialog with whether the connection is ready.
        /// </summary>
        private async Task Retry(CancellationToken token)
        {
            // The dialog closes in both cases. Only Result differs, so the caller decides whether
            // to resend the failed maps.
            var isReady = await CheckIfCommunicationReady();
            if (!isReady)
            {
                Result = false;
                CloseDialog();
                return;
            }
            Result = true;
            CloseDialog();
        }
        #endregion

        #region Private Methods
        private async Task<bool> CheckIfCommunicationReady()
        {
            // The device's own check runs first. Only if it reports not ready is the not-connected
            // modal shown, and its boolean answer becomes the outcome.
            return await m_device.IsCommunicationReadyAsync(m_deviceService) || m_navService.ShowModal<NotConnectedViewModel>(true, ModalType.Generic);
        }
        #endregion
    }
}
