/*
 * A preparation step that waits on queued update operations before a map update continues. The
 * constructor validates its dependencies, starts result tasks for the first device-map token and
 * the first computer-map token, gathers completion tasks for software or sync tokens, builds the
 * step title, subscribes to operation status messages and calls Start. OnRunAsync seeds state from
 * the current statuses and waits for the other tasks. It may refresh an unapplied update group and
 * open a map wizard, then races the device map result against a preparation-complete signal.
 * Dispose removes the subscription.
 */
using Dorleren.Omt.Express.UI.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Util;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Operation.Map;
using Dorleren.Omt.Service.Operation.Map.Computer;
using Dorleren.Omt.Service.Operation.Progress;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Update;
using Dorleren.Omt.Service.Update.Map;
using Dorleren.Omt.Service.Utility;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Shared.Locale;
using Networking.Omt;
using Networking.Omt.Dto.UniversalMaps;
using Autofac.Features.OwnedInstances;

namespace Dorleren.Omt.Express.UI.Updates.Map;

public class PreparingMapsViewModel : AsyncCompletable<UpdateData>, IDisposable, IPreparingUpdateViewModel
{
    /// <summary>
    /// Completion tasks for software or sync tokens only; OnRunAsync awaits all of them before any
    /// map handling.
    /// </summary>
    private readonly IReadOnlyList<Task> m_otherTasks;
    /// <summary>
    /// Null when config has no DeviceMapUpdate token; OnRunAsync and the title logic branch on that
    /// null.
    /// </summary>
    private readonly Task<UpdateMapResponse> m_mapTask;
    /// <summary>
    /// In this class the task is only tested against null in OnRunAsync; its response is never read
    /// here.
    /// </summary>
    private readonly Task<UpdateComputerMapResponse> m_computerTask;
    private readonly ISubService m_subService;
    private readonly INavigationService m_navigationService;
    private readonly IOperationService m_operationService;
    private readonly IUpdateService m_updateService;
    private readonly IDeviceService m_deviceService;
    private readonly IClientDevice m_device;
    private readonly UpdateConfig m_config;
    private readonly Func<bool, NotConnectedViewModel> m_notConnectedViewModelFactory;
    /// <summary>
    /// Completed by OnOperationStatusMessage once the device map operation reports preparation
    /// complete; TrySetResult makes repeated messages harmless.
    /// </summary>
    private readonly TaskCompletionSource<bool> m_setupRequired = new TaskCompletionSource<bool>();
    public string Title { get; }
    public string SpinnerText { get; }
    private readonly Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> m_mapWizardFactory;
    private readonly IUniversalMaps m_universalMaps;
    public PreparingMapsViewModel(
            ISubService subService, 
            IOperationService operationService, 
            UpdateConfig config, 
            INavigationService navigationService, 
            IUpdateService updateService, 
            IDeviceService deviceService, 
            IClientDevice device, 
            IUniversalMaps universalMaps,
            Func<bool, NotConnectedViewModel> notConnectedViewModelFactory,
            Func<UpdateWizardRequest, Owned<IWizardViewModel<ICompletable<UpdateData>>>> mapWizardFactory)
    {
        if (subService == null)
        {
            throw new ArgumentNullException("subService");
        }

        if (operationService == null)
        {
            throw new ArgumentNullException("operationService");
        }

        if (config == null)
        {
            throw new ArgumentNullException("config");
        }

        // Throws only when all three checks agree; if UniversalMapUpdates is null, `?.Any() ==
        // false` compares null to false, which is false, so a config with no map token and no
        // unapplied group still passes.
        if (!config.Tokens.Any(x => x.Type == OperationType.ComputerMapUpdate || x.Type == OperationType.DeviceMapUpdate) &&
            config.UnappliedUpdateGroup == null &&
            config.UniversalMapUpdates?.Any() == false)
        {
            throw new ArgumentException("config must contain at least one map task or unapplied update group or UniversalMapUpdates");
        }

        if (navigationService == null)
        {
            throw new ArgumentNullException("navigationService");
        }

        if (updateService == null)
        {
            throw new ArgumentNullException("updateService");
        }

        if (deviceService == null)
        {
            throw new ArgumentNullException("deviceService");
        }

        if (device == null)
        {
            throw new ArgumentNullException("device");
        }

        if (notConnectedViewModelFactory == null)
        {
            throw new ArgumentNullException("notConnectedViewModelFactory");
        }

        if (mapWizardFactory == null)
        {
            throw new ArgumentNullException("mapWizardFactory");
        }

        m_subService = subService;
        m_operationService = operationService;
        m_config = config;
        m_navigationService = navigationService;
        m_updateService = updateService;
        m_deviceService = deviceService;
        m_device = device;
        m_notConnectedViewModelFactory = notConnectedViewModelFactory;
        m_mapWizardFactory = mapWizardFactory;
        m_universalMaps = universalMaps ?? throw new ArgumentNullException(nameof(universalMaps));

        // Only the first DeviceMapUpdate token gets a result task; any later ones are ignored
        // here.
        if (config.Tokens.Any(x => x.Type == OperationType.DeviceMapUpdate))
        {
            var mapRequest = new OperationRequest
            {
                Token = config.Tokens.First(x => x.Type == OperationType.DeviceMapUpdate)
            };

            m_mapTask = operationService.GetMapUpdateResultAsync(mapRequest);
        }

        if (config.Tokens.Any(x => x.Type == OperationType.ComputerMapUpdate))
        {
            var computerMapRequest = new OperationRequest
            {
                Token = config.Tokens.First(x => x.Type == OperationType.ComputerMapUpdate)
            };

            m_computerTask = operationService.GetComputerMapUpdateResultAsync(computerMapRequest);
        }

        var tasks = new List<Task>();
        // Map tokens are skipped because they have their own tasks above; only software or sync
        // operations go into m_otherTasks.
        foreach (var token in config.Tokens ?? Enumerable.Empty<OperationToken>())
        {
            if (token.Type.IsSoftwareOrSync())
            {
                var request = new OperationsRequest(token);
                tasks.Add(m_operationService.WhenCompleteAsync(request));
            }
        }

        m_otherTasks = tasks.AsReadOnly();

        if (m_config.IsWebInstall)
        {
            // CurrentStepGroup is shown 1-based, e.g. CurrentStepGroup 0 with TotalStepGroups 3
            // fills the format with 1 and 3.
            Title = String.Format(Properties.Resources.StepTitleFormat, (config.CurrentStepGroup + 1), config.TotalStepGroups, Properties.Resources.PreparingDevice);
        }
        else
        {
            string mapUpdateName = Properties.Resources.DefaultMapUpdateName;
            // With several maps the name comes from the first device map update's localized name,
            // else from the first update's DisplayName; otherwise the default name stays.
            if (config.IsMultipleMaps && config.Updates.Any())
            {
                var deviceUpdate = config.Updates.OfType<IDeviceMapUpdate>()
                    .FirstOrDefault();
                mapUpdateName = deviceUpdate != null ? deviceUpdate.LocalizedDisplayName() : config.Updates.First().DisplayName;
            }

            string stepTitle;
            // No device map task gives the initializing title, auto OEM devices get a generic
            // preparing title, and other devices get a title that names the update.
            if (m_mapTask == null)
            {
                stepTitle = Properties.Resources.Initializing;
            }
            else if (m_device.Capabilities.SupportsAutoOemUpdates)
            {
                stepTitle = Properties.Resources.PreparingForMapUpdate;
            }
            else 
            {
                stepTitle = String.Format(Properties.Resources.PrepareMapsTitleFormat, mapUpdateName);
            }

            Title = String.Format(Properties.Resources.StepTitleFormat, (config.CurrentStepGroup + 1), config.TotalStepGroups, stepTitle);
        }

        SpinnerText = device.Capabilities.SupportsAutoOemUpdates ? Properties.Resources.ReadingMemoryCard : Properties.Resources.WaitAMoment;

        // Subscribed before Start, so messages can arrive before OnRunAsync seeds statuses;
        // Dispose must undo this.
        m_subService.Subscribe<OperationStatusMessage>(OnOperationStatusMessage);

        Start();
    }

    public void Dispose()
    {
        m_subService.Unsubscribe<OperationStatusMessage>(OnOperationStatusMessage);
    }

    protected override async Task<UpdateData> OnRunAsync(CancellationToken token)
    {
        var data = new UpdateData();
        // Started first so the minimum display time runs alongside the waits below; cancelling the
        // token makes awaiting minTime throw.
        var minTime = Task.Delay(UiConstants.MiniumExecutionTimeLong, token);

        // Computer-only map case: wait out the minimum time and return empty data, skipping status
        // seeding and the other tasks.
        if (m_mapTask == null && m_computerTask != null)
        {
            await minTime;
            return data;
        }

        // Replays statuses already reached, so a preparation that completed before the
        // subscription still completes m_setupRequired.
        InitializeOperationStatus();

        await Task.WhenAll(m_otherTasks);
        var taskList = new List<Task>();
        if (m_config.UnappliedUpdateGroup != null)
        {
            // Navigates to the map wizard with the refreshed group, then continues to the race
            // below rather than returning.
            var newUpdateGroup = await CheckForNewUpdatesAsync();
            var mapUpdateRequest = UpdateWizardRequest.CreateMapUpdateWizardRequest(
                m_device,
                newUpdateGroup
            );

            m_navigationService.Navigate(m_mapWizardFactory(mapUpdateRequest), new NavigationArgs(false));
        }

        if (m_mapTask != null)
        {
            taskList.Add(m_mapTask);
        }

        // Always added, so WhenAny never gets an empty list; when m_mapTask is null only the
        // preparation signal can end the wait.
        taskList.Add(m_setupRequired.Task);

        var completed = await Task.WhenAny(taskList);

        // Awaited after the race so the step stays visible for at least the minimum time whichever
        // task finishes first.
        await minTime;

        // Preparation complete won the race: return empty data without reading the map response.
        if (completed == m_setupRequired.Task)
        {
            await m_setupRequired.Task;
            return data;
        }

        if (completed == m_mapTask)
        {
            var response = await m_mapTask;
            data.Prerequisites = response.Prerequisites;
            data.SelectedPartNumber = response.PartNumber;
            data.OperationToken = response.Token;
        }

        return data;
    }

    /// <summary>
    /// Fetches fresh device map updates and universal map updates, then keeps only the items of the
    /// unapplied group that are still offered.
    /// </summary>
    private async Task<UpdateGroup> CheckForNewUpdatesAsync()
    {
        var attachedDevice = await m_deviceService.GetAttachedDeviceAsync(m_device.UnitId);

        // NoCache makes the query reflect current availability instead of a cached list.
        var mapUpdateRequest = new MapUpdateRequest
        {
            Device = attachedDevice.Device,
            CacheLevel = RequestCacheLevel.NoCache,
            Locale = LocaleHelper.GetDorlerenLocale(false)
        };
        var response = await m_updateService.GetMapUpdatesAsync(mapUpdateRequest);

        var newUpdates = response.Updates;
        var newReinstalls = response.Reinstalls;

        var oldUpdateGroup = m_config.UnappliedUpdateGroup;

        // Check for new universal map updates (sequential - not in parallel)
        var universalMapUpdateRequest = new GetUpdatesRequest(
            m_device.Device.DeviceXml,
            new UpdateOptions(
                MapGroupingMode.Maximize,
                MapExtractionOption.Download));

        var universalMapUpdates = await m_universalMaps.GetUpdatesAsync(universalMapUpdateRequest);

        // Inner join by KeyComparer: an old map item survives only if a matching new update
        // exists, and it is rebuilt with that new update; e.g. old keys {A,B} and new {B,C} yield
        // only B.
        var maps = oldUpdateGroup.Maps.Join(
            newUpdates,
            oldMapItem => oldMapItem.MapUpdate,
            newUpdate => newUpdate,
            (oldMapItem, newUpdate) => oldMapItem.WithMapUpdate(newUpdate),
            new PreparingMapsViewModel.KeyComparer()
        );
        
        // Same join for reinstalls, but the matching new reinstall object replaces the old one.
        var reinstalls = oldUpdateGroup.Reinstalls.Join(
            newReinstalls,
            oldReinstall => oldReinstall,
            newReinstall => newReinstall,
            (oldReinstall, newReinstall) => newReinstall,
            new PreparingMapsViewModel.KeyComparer()
        );
        
        List<UniversalMap> universalMaps = new();
        // An old universal map is kept as-is when the new result has a map with the same display
        // name and the same major and minor release versions.
        foreach (var map in oldUpdateGroup.UniversalMaps)
        {
            // need to check the universal map updates to see what remain
            if (universalMapUpdates.Maps.Any(x => x.DisplayName == map.DisplayName &&
                x.Release.MajorVersion == map.Release.MajorVersion && 
                x.Release.MinorVersion == map.Release.MinorVersion))
            {
                universalMaps.Add(map);
            }
        }

        // Only maps, reinstalls, rejected maps and universal maps are carried over; the other
        // slots are passed as null.
        return UpdateGroup.CreateUpdateGroup(
                maps,
                null,
                null,
                null,
                reinstalls,
                oldUpdateGroup.RejectedMaps,
                null,
                null,
                null,
                universalMaps
        );
    }

    private void OnOperationStatusMessage(OperationStatusMessage message)
    {
        // Every status goes to the waiting-for-device handling, whatever its type or token.
        OnWaitingForDeviceStatus(message.OperationStatus, m_navigationService, m_notConnectedViewModelFactory);

        // Only device map statuses whose token belongs to this config can complete the preparation
        // signal.
        if (message.OperationStatus.Type == OperationType.DeviceMapUpdate && m_config.Tokens.Any(x => x == message.OperationStatus.Token))
        {
            if (message.OperationStatus.PreparationComplete)
            {
                m_setupRequired.TrySetResult(true);
            }
        }
    }

    private void InitializeOperationStatus()
    {
        var request = new GetOperationStatusesRequest
        {
            Tokens = m_config.Tokens.ToList()
        };

        // Synchronous call; any null entry in its result is skipped before being wrapped as a
        // message.
        var response = m_operationService.GetOperationStatuses(request);

        foreach (var status in response.OperationStatuses)
        {
            if (status != null)
            {
                OnOperationStatusMessage(new OperationStatusMessage(status));
            }
        }
    }

    /// <summary>
    /// Matches updates by device update key first, then by computer update key; when neither pair
    /// has both keys set the result is false, even for the same instance.
    /// </summary>
    private class KeyComparer : EqualityComparer<DetailedMapUpdate>
    {
        public override bool Equals(DetailedMapUpdate x, DetailedMapUpdate y)
        {
            if (x?.DeviceMapUpdate?.UpdateKey != null &&
                y?.DeviceMapUpdate?.UpdateKey != null)
            {
                return x.DeviceMapUpdate.UpdateKey.Equals(y.DeviceMapUpdate.UpdateKey);
            }
            
            if (x?.ComputerMapUpdate?.UpdateKey != null &&
                y?.ComputerMapUpdate?.UpdateKey != null)
            {
                return x.ComputerMapUpdate.UpdateKey.Equals(y.ComputerMapUpdate.UpdateKey);
            }

            return false;
        }

        public override int GetHashCode(DetailedMapUpdate obj)
        {
            // Constant seed 1, so a keyed update hashes to 31 plus its key's hash, and null or
            // keyless updates all hash to 1.
            const int result = 1;
            if (obj == null)
            {
                return result;
            }

            // Same preference order as Equals: the device key is used when present, else the
            // computer key.
            if (obj.DeviceMapUpdate?.UpdateKey != null)
            {
                return 31 * result + obj.DeviceMapUpdate.UpdateKey.GetHashCode();
            }

            if (obj.ComputerMapUpdate?.UpdateKey != null)
            {
                return 31 * result + obj.ComputerMapUpdate.UpdateKey.GetHashCode();
            }

            return result;
        }
    }
}
