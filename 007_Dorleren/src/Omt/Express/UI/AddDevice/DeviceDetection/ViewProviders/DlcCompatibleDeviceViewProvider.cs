/*
 * Wraps a standard device view provider and passes on only those detected devices for which a DLC
 * service reports the part number in the web purchase info as compatible. Both the one-off query
 * and the provider's change events go through the same filter. Inserted devices are filtered, and
 * removed devices are forwarded as they are. Each device is checked with a service obtained per
 * unit id. A failed check drops that device and raises EncounteredServerError. Dispose unhooks the
 * change handler that the constructor attaches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Updates;
using Networking;
using Networking.Omt;
using Networking.Omt.Dto.ShopService;
using NLog;
using ProductDetails = Networking.Omt.Dto.ShopService.ProductDetails;

namespace Dorleren.Omt.Express.UI.AddDevice.DeviceDetection.ViewProviders;

public class DlcCompatibleDeviceViewProvider : IDisposable
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// Maps a unit id to the DLC service that answers for that unit. It is called once per
    /// compatibility check.
    /// </summary>
    private readonly Func<UnitId, IDlcService> _dlcService;
    private readonly StandardDeviceViewProvider m_standardDeviceProvider;
    private readonly WebPurchaseInfo m_webPurchaseInfo;

    public DlcCompatibleDeviceViewProvider(Func<UnitId, IDlcService> dlcService, Func<StandardDeviceViewProvider> standardDeviceProviderFactory, WebPurchaseInfo webPurchaseInfo)
    {
        if (standardDeviceProviderFactory == null)
            throw new ArgumentNullException("standardDeviceProviderFactory");
        if (webPurchaseInfo == null)
            throw new ArgumentNullException("webPurchaseInfo");
        _dlcService = dlcService;
        // The factory is invoked once here, so this instance owns the provider it subscribes to.
        m_standardDeviceProvider = standardDeviceProviderFactory();
        m_webPurchaseInfo = webPurchaseInfo;
        m_standardDeviceProvider.ConnectedDevicesChanged += OnStandardViewProviderConnectedDevicesChangedAsync;
    }

    public void Dispose() => m_standardDeviceProvider.ConnectedDevicesChanged -= OnStandardViewProviderConnectedDevicesChangedAsync;

    public event EventHandler<DetectedItemChangedArgs> ConnectedDevicesChanged;

    public event EventHandler EncounteredServerError;

    public void BlacklistUnitId(uint unitId) => m_standardDeviceProvider.BlacklistUnitId(unitId);

    /// <summary>
    /// The detected devices are materialised to a list before filtering, so each device gets
    /// exactly one compatibility check.
    /// </summary>
    public async Task<IEnumerable<IDetectedItemModel>> GetDetectedDeviceModelsAsync() => await GetCompatibleDevicesAsync((await m_standardDeviceProvider.GetDetectedDeviceModelsAsync()).ToList());

    private async void OnStandardViewProviderConnectedDevicesChangedAsync(object sender, DetectedItemChangedArgs e)
    {
        // A null argument is ignored, and no event is raised for it.
        if (e == null)
            return;
        // Only the inserted devices need checking; removed ones are passed through unchanged so
        // listeners can drop them.
        DetectedItemChangedArgs args = new DetectedItemChangedArgs(await GetCompatibleDevicesAsync(e.Inserted.ToList()), e.Removed);
        ConnectedDevicesChanged?.Invoke(this, args);
    }

    private async Task<IEnumerable<IDetectedItemModel>> GetCompatibleDevicesAsync(List<IDetectedItemModel> allDevices)
    {
        List<IDetectedItemModel> compatibleDevices = new();
        if (allDevices == null || !allDevices.Any())
            return compatibleDevices;

        // All checks are started here before any of them is awaited, so they run at the same time.
        // They are then collected in insertion order.
        Dictionary<IDetectedItemModel, Task<bool>> compatibilityCheckTasks = new();
        // Each Identifier is parsed as the numeric unit id that the DLC lookup expects.
        foreach (IDetectedItemModel device in allDevices)
            compatibilityCheckTasks.Add(device, GetIsDlcCompatibleWithDeviceAsync(m_webPurchaseInfo.PartNumber, uint.Parse(device.Identifier), m_webPurchaseInfo.Locale));
        foreach (KeyValuePair<IDetectedItemModel, Task<bool>> kvp in compatibilityCheckTasks)
        {
            // An exception from one check is caught per device. The device is left out, and the
            // remaining checks are still awaited.
            try
            {
                if (await kvp.Value)
                    compatibleDevices.Add(kvp.Key);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to get compatibility for attached device " + kvp.Key.Identifier);
                EventHandler eventHandler = EncounteredServerError;
                if (eventHandler == null)
                {
                    continue;
                }

                eventHandler(this, EventArgs.Empty);
            }
        }

        return compatibleDevices;
    }

    public async Task<bool> GetIsDlcCompatibleWithDeviceAsync(string productPartNumber, uint unitId, string locale)
    {
        IDlcService dlcService = _dlcService(new UnitId(unitId));
        // The query is limited to the one part number. The result still counts only if a returned
        // product carries exactly that part number.
        IEnumerable<ProductDetails> compatibleProducts = await dlcService.GetCompatibleProductsAsync(unitId, locale, new[] { productPartNumber });
        return compatibleProducts.Any(x => x.PartNumber == productPartNumber);
    }
}
