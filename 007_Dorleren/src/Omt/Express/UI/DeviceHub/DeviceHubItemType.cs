/*
 * Tells a real device entry apart from the add-a-device entry.
 */
namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public enum DeviceHubItemType
    {
        DeviceItem,
        AddItem
    }
}
