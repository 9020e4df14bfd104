using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Immutable message that pairs a unit identifier with a device-management configuration.
/// </summary>
public record PurchaseAssociatedToUnitMessage(uint UnitId, ManageDeviceConfig ManageDeviceConfig) : IMessage;
