/*
 * Confirmation screen model shown before map changes are applied. The constructor turns each map
 * item into a request and sorts display lines into device and removable-storage lists by action.
 * It then starts an install-time estimate and a EULA prompt without waiting for either. Proceed
 * navigates to a progress screen that the factory builds from the same requests; Cancel, or
 * declining the EULAs, goes back. The request list is built once and shared by the EULA prompt,
 * the estimate and the progress screen.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.Repositories;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.OptionalMaps.Installation
{
    public class ApplyChangesConfirmationViewModel : ViewModelBase
    {
        private readonly IEulaServiceAgent m_eulaAgent;
        private readonly IClientDevice m_device;
        private readonly INavigationService m_navService;
        /// <summary>
        /// Factory that makes an owned progress view model from the request list; the owned
        /// instance is handed to navigation.
        /// </summary>
        private readonly Func<IEnumerable<Operations.Map.UniversalMapRequest>, Autofac.Features.OwnedInstances.Owned<UniversalMapProgressViewModel>> m_universalMapProgressFactory;
        private readonly IEnumerable<Operations.Map.UniversalMapRequest> m_mapUpdates;
        private readonly IOperationEstimationCalculator m_operationEstimationCalculator;
        private TimeSpan? m_estimatedInstallTime;

        public ApplyChangesConfirmationViewModel(
            IClientDevice device,
            INavigationService navService,
            IEulaServiceAgent eulaAgent,
            Func<IEnumerable<Operations.Map.UniversalMapRequest>, Autofac.Features.OwnedInstances.Owned<UniversalMapProgressViewModel>> universalMapProgressFactory,
            IOperationEstimationCalculator operationEstimationCalculator,
            IEnumerable<MapItemViewModel> mapUpdates)
        {
            m_device = device ?? throw new ArgumentNullException(nameof(device));
            m_navService = navService ?? throw new ArgumentNullException(nameof(navService));
            m_eulaAgent = eulaAgent ?? throw new ArgumentNullException(nameof(eulaAgent));
            m_universalMapProgressFactory = universalMapProgressFactory ?? throw new ArgumentNullException(nameof(universalMapProgressFactory));
            // The items are read into a list once, so the switch below and the request list see
            // the same items.
            var deviceMapUpdates = mapUpdates.ToList();
            // Each request holds the item's map, install option and action, which the EULA prompt,
            // the estimate and the progress screen read later.
            m_mapUpdates = deviceMapUpdates
                .Select(i => new Operations.Map.UniversalMapRequest(i.Map, i.InstallOption, i.MapAction))
                .ToList();
            m_operationEstimationCalculator = operationEstimationCalculator ?? throw new ArgumentNullException(nameof(operationEstimationCalculator));
            
            foreach (var mapItem in deviceMapUpdates)
            {
                // Each action goes to the device lists or to the Sd lists for removable storage.
                // None and any other unlisted action add no line.
                switch (mapItem.MapAction)
                {
                    case Operations.Map.MapAction.InstallInternal:
                        Installs.Add(GetDisplayString(Resources.Install, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.InstallRemovable:
                        SdInstalls.Add(GetDisplayString(Resources.Install, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.UpdateInternal:
                        Updates.Add(GetDisplayString(Resources.Update, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.UpdateRemovable:
                        SdUpdates.Add(GetDisplayString(Resources.Update, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.UninstallInternal:
                        Deletes.Add(GetDisplayString(Resources.Remove, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.UninstallRemovable:
                        SdDeletes.Add(GetDisplayString(Resources.Remove, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    // A move gives two lines: a removal from the source storage and an install on
                    // the target. For example, MoveToInternal adds one Sd remove line and one
                    // device install line.
                    case Operations.Map.MapAction.MoveToInternal:
                        SdDeletes.Add(GetDisplayString(Resources.Remove, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        Installs.Add(GetDisplayString(Resources.Install, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    case Operations.Map.MapAction.MoveToRemovable:
                        Deletes.Add(GetDisplayString(Resources.Remove, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        SdInstalls.Add(GetDisplayString(Resources.Install, mapItem.InstallOption.GetDisplayNameWithVersion(mapItem.GetMapUpdateRequest().Map.Release)));
                        break;
                    default:
                        break;
                }
            }

            // A section is shown only when at least one of its three lists has an entry.
            ShowMyDeviceSection = Deletes.Any() || Updates.Any() || Installs.Any();
            ShowRemovableStorageSection = SdDeletes.Any() || SdUpdates.Any() || SdInstalls.Any();
            ProceedCommand = new AsyncCommand(Proceed);
            CancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => m_navService.GoBack());
            // Neither returned task is awaited, so the constructor returns while the estimate and
            // the EULA prompt go on by themselves.
            CalculateEstimatedInstallTime();
            PromptEulas();
        }

        public bool ShowMyDeviceSection { get; }

        public bool ShowRemovableStorageSection { get; }

        public List<string> Updates { get; } = new List<string>();

        public List<string> Installs { get; } = new List<string>();

        public List<string> Deletes { get; } = new List<string>();

        public List<string> SdUpdates { get; } = new List<string>();

        public List<string> SdInstalls { get; } = new List<string>();

        public List<string> SdDeletes { get; } = new List<string>();

        public TimeSpan? EstimatedInstallTime
        {
            get => m_estimatedInstallTime;
            // The estimate is null until the calculation finishes; setting it then notifies
            // bindings so it appears.
            set => Set(ref m_estimatedInstallTime, value);
        }

        public IAsyncCommand ProceedCommand { get; }

        public System.Windows.Input.ICommand CancelCommand { get; }

        /// <summary>
        /// Joins the action text and the name with a colon and a space.
        /// </summary>
        private static string GetDisplayString(string action, string displayNameWithVersion) => $"{action}: {displayNameWithVersion}";

        private async Task PromptEulas()
        {
            // An async method runs synchronously up to its first await, so this delay makes the
            // prompt run after the constructor has returned.
            await Task.Delay(100);
            // URLs come from every request whose action is not None, removals included, and are
            // passed in one call.
            var eulaUrls = m_mapUpdates
                .Where(i => i.MapAction != Operations.Map.MapAction.None)
                .SelectMany(x => x.Map.EulaUrls)
                .Select(x => x);

            // If the agent reports that the new EULAs were not accepted, the screen goes back.
            if (!m_eulaAgent.AcceptNewEulas(eulaUrls))
            {
                m_navService.GoBack();
            }
        }

        private async Task Proceed(CancellationToken token)
        {
            // The factory builds the progress model from the same requests shown on this screen,
            // and navigation takes it.
            m_navService.Navigate<UniversalMapProgressViewModel>(m_universalMapProgressFactory(m_mapUpdates));
        }

        private async Task CalculateEstimatedInstallTime()
        {
            var estimatedInstallTime = TimeSpan.Zero;

            // Only installs, updates and moves are counted. For example, one update estimated at 5
            // min plus one removal gives 5 min.
            foreach (var map in m_mapUpdates.Where(i => i.MapAction != Operations.Map.MapAction.None && i.MapAction != Operations.Map.MapAction.UninstallInternal &&
                                                        i.MapAction != Operations.Map.MapAction.UninstallRemovable))
            {
                // The estimates are awaited one after another and added up.
                estimatedInstallTime += await m_operationEstimationCalculator.GetUniversalMapUpdateTimeEstimateAsync(m_device, map.Option);
            }
            
            // The total is published once, after every estimate is in, so bindings never see a
            // partial sum.
            EstimatedInstallTime = estimatedInstallTime;
        }
    }
}
