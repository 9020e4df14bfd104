/*
 * Supplies the fixed placeholder entry of the device hub. It has no device behind it and shows a
 * localized add-a-device label with its own pair of packed application icons. A view can tell it
 * apart from real devices by its AddItem type.
 */
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Service.Device;
using Networking.Omt.Dto.UnitService;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class DeviceHubAddItem : IDeviceHubItem
    {
        static readonly string AddImagePathNormal =
            "pack://application:,,,/Resources/Graphics/" +
            "Express_Pod_Icon_Add_Normal.png";

        static readonly string AddImagePathHighlight =
            "pack://application:,,,/Resources/Graphics/" +
            "Express_Pod_Icon_Add_Highlight.png";

        /// <summary>
        /// Always null, so callers must check ItemType before reading device data.
        /// </summary>
        public IClientDevice Device
        {
            get { return null; }
        }

        public DeviceHubItemType ItemType
        {
            get { return DeviceHubItemType.AddItem; }
        }

        public MarketSegment MarketSegment
        {
            get { return MarketSegment.NotRegistered; }
        }

        public string DisplayName
        {
            get { return Resources.AddADevice; }
        }

        /// <summary>
        /// Returns zero because no unit backs this entry.
        /// </summary>
        public uint UnitId
        {
            get { return 0; }
        }

        public string NormalGraphicPath
        {
            get { return AddImagePathNormal; }
        }

        public string HighlightGraphicPath
        {
            get { return AddImagePathHighlight; }
        }

        public bool CanDelete
        {
            get { return false; }
        }
    }
}
