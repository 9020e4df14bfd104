/*
 * Common shape of device hub entries, so real devices and the add entry share one list. Device can
 * be null, and ItemType tells the kinds apart.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Service.Device;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public interface IDeviceHubItem
    {
        IClientDevice Device { get; }

        DeviceHubItemType ItemType { get; }

        MarketSegment MarketSegment { get; }

        string DisplayName { get; }

        uint UnitId { get; }

        string NormalGraphicPath { get; }

        string HighlightGraphicPath { get; }

        bool CanDelete { get; }
    }
}
