using GalaSoft.MvvmLight;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Marine;

/// <summary>
/// View model for display devices grouped by model,
/// i.e. two devices of the same model would be represented by one of these display groups.
/// </summary>
public class DisplayDeviceGroupViewModel : ViewModelBase
{
    private readonly ImageManager m_imageManager;
    private TaskAdapter m_loadingTask;

    public string DeviceModel { get; }

    public string GraphicUrl { get; }

    public Networking.Omt.Dto.UnitService.MarketSegment MarketSegment { get; }

    public IReadOnlyList<string> Descriptions { get; }

    /// <summary>
    /// The device image
    /// </summary>
    public Image Image { get; private set; }

    /// <summary>
    /// Creates view models from a set of devices
    /// </summary>
    /// <param name="devices"></param>
    /// <param name="imageManager"></param>
    /// <returns></returns>
    public static IEnumerable<DisplayDeviceGroupViewModel> CreateModelsFromDevices(
        IEnumerable<DisplayDevice> devices,
        ImageManager imageManager)
    {
        // The input is materialised once so a null input gives an empty result and a lazy source
        // is not enumerated again for each group.
        devices = devices?.ToList() ?? [];
        // The query is deferred: each time the result is enumerated, new view models are created
        // and new image loads are started.
        return devices
            .GroupBy(x => x.DeviceModel)
            .Select(group =>
            {
                var model = group.Key;
                // The first device in the group that has an image supplies the picture, so a
                // device without one does not leave the group blank.
                var imageUrl = group.FirstOrDefault(x => x.ImageUri != null)?.ImageUri;
                var segment = group.FirstOrDefault()?.MarketSegment ?? Networking.Omt.Dto.UnitService.MarketSegment.Undefined;
                // One entry per device, so two units of the same model give two unit ID lines
                // under a single group.
                var descr = group.Select(x => string.Format(Properties.Resources.UnitIDFormat, x.UnitId));
                return new DisplayDeviceGroupViewModel(model, imageUrl, segment, descr, imageManager);
            });
    }

    /// <summary>
    /// Creates a new device group
    /// </summary>
    /// <param name="deviceModel"></param>
    /// <param name="graphicUrl"></param>
    /// <param name="segment"></param>
    /// <param name="descriptions"></param>
    /// <param name="imageManager"></param>
    public DisplayDeviceGroupViewModel(
        string deviceModel,
        Uri graphicUrl,
        Networking.Omt.Dto.UnitService.MarketSegment segment,
        IEnumerable<string> descriptions,
        ImageManager imageManager)
    {
        DeviceModel = deviceModel;
        GraphicUrl = graphicUrl?.ToString();
        MarketSegment = segment;
        var descr = descriptions?.ToList() ?? [];
        Descriptions = descr.AsReadOnly();
        m_imageManager = imageManager ?? throw new ArgumentNullException(nameof(imageManager));
        // A missing or relative URL leaves imageUri null, so no load is attempted and Image stays
        // null.
        Uri.TryCreate(GraphicUrl, UriKind.Absolute, out var imageUri);
        // The image load starts from the constructor; the TaskAdapter holds the task so it is not
        // left unobserved.
        m_loadingTask = new TaskAdapter(LoadImageAsync(imageUri));
    }

    /// <summary>
    /// Downloads the source for the image in our cache manager
    /// </summary>
    /// <param name="imageUri"></param>
    /// <returns></returns>
    private async Task LoadImageAsync(Uri imageUri)
    {
        if (imageUri == null)
        {
            return;
        }

        Image = await m_imageManager.GetImage(imageUri);
        // Image has a private setter that does not raise change notification, so the view is
        // notified here once the download completes.
        RaisePropertyChanged(nameof(Image));
    }
}
