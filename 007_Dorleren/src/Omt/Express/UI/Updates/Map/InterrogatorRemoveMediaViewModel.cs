/*
 * Shows a wizard step asking the user to free device space by removing music before a map update.
 * The constructor checks its arguments and reads the required byte count from the update's
 * RemoveMedia prerequisite. It formats that count once into a readable size, which Description
 * inserts into a resource message. Cancel aborts the step. NavigateToMusicCommand passes the
 * device, services and both factories to MusicHelpers so the user can go to music selection.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Media;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.Wizard;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation.Map;
using GalaSoft.MvvmLight.Command;
using IClientDevice = Dorleren.Omt.Express.Models.IClientDevice;
using Resources = Dorleren.Omt.Express.Properties.Resources;

namespace Dorleren.Omt.Express.UI.Updates.Map;

public class InterrogatorRemoveMediaViewModel : Completable<UpdateData>
{
    private readonly IClientDevice m_device;
    private readonly INavigationService m_navigationService;
    private readonly IDeviceService m_deviceService;
    private readonly Func<MultipleFolderPickerViewModel, MusicSourceSelectionViewModel> m_musicSourceVmFactory;
    private readonly Func<IClientDevice, Owned<MultipleFolderPickerViewModel>> m_pickerFactory;
    private string m_sizeToRemoveString;

    public InterrogatorRemoveMediaViewModel(
        IClientDevice device,
        INavigationService navigationService,
        IDeviceService deviceService,
        UpdateConfig config,
        Func<IClientDevice, Owned<MultipleFolderPickerViewModel>> pickerFactory,
        Func<MultipleFolderPickerViewModel, MusicSourceSelectionViewModel> musicSourceVmFactory)
    {
        // A config whose Prerequisites list is null is reported as a null config.
        if (config == null || config.Prerequisites == null)
        {
            throw new ArgumentNullException(nameof(config));
        }

        m_device = device ?? throw new ArgumentNullException(nameof(device));
        m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
        m_deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
        m_pickerFactory = pickerFactory ?? throw new ArgumentNullException(nameof(pickerFactory));
        m_musicSourceVmFactory = musicSourceVmFactory ?? throw new ArgumentNullException(nameof(musicSourceVmFactory));

        CancelCommand = new RelayCommand(Cancel);
        NavigateToMusicCommand = new AsyncCommand(NavigateToMusicAsync);

        // The size string is built once here, so later changes to the prerequisites are not
        // reflected in Description.
        FormatSizeToRemoveString(config);
    }

    public string Description => string.Format(Resources.MapNoSpaceDeleteMusic, m_sizeToRemoveString);

    public ICommand CancelCommand { get; }

    public ICommand NavigateToMusicCommand { get; }

    private void FormatSizeToRemoveString(UpdateConfig config)
    {
        // Only the first RemoveMedia prerequisite is used. If there is none, the size is 0, which
        // shows as "0 B".
        var removeMedia = config.Prerequisites.FirstOrDefault(x => x.PrerequisiteType == PrerequisiteType.RemoveMedia);
        double bytes = removeMedia?.SizeToRemove ?? 0;
        string[] SizeSuffixes = { "B", "KB", "MB", "GB", "TB" };

        int order = 0;
        // Each pass divides by 1024 and moves up one unit, stopping at TB. For example, 1,572,864
        // gives 1536 KB and then 1.5 MB. At the TB cap, 2048 TB stays "2048 TB".
        while (bytes >= 1024 && order < SizeSuffixes.Length - 1)
        {
            order++;
            bytes /= 1024;
        }

        // "0.#" keeps at most one decimal, so 1.0 prints as "1" and 1.56 as "1.6".
        m_sizeToRemoveString = string.Format("{0:0.#} {1}", bytes, SizeSuffixes[order]);
    }

    private void Cancel() => OnAborted();

    /// <summary>
    /// The cancellation token is not passed on to the helper.
    /// </summary>
    private async Task NavigateToMusicAsync(CancellationToken token) =>
        await MusicHelpers.NavigateToMusicAsync(m_device, m_deviceService, m_navigationService, m_musicSourceVmFactory, m_pickerFactory);
}
