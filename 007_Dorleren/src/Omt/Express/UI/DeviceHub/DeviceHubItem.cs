/*
 * Wraps one client device as a device hub entry and passes its market segment, unit id and graphic
 * on to the view. The constructor rejects a null device, so every getter reads the wrapped device
 * without checks. Each entry is marked deletable.
 */
using Dorleren.Omt.Express.Models;
using System;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    public class DeviceHubItem : IDeviceHubItem
    {
        private readonly IClientDevice m_device;
        private readonly bool m_canDelete;

        public IClientDevice Device
        {
            get { return m_device; }
        }

        public DeviceHubItemType ItemType
        {
            get { return DeviceHubItemType.DeviceItem; }
        }

        public Networking.Omt.Dto.UnitService.MarketSegment MarketSegment
        {
            get { return m_device.MarketSegment; }
        }

        public string DisplayName
        {
            // if friendly name is empty, return device name instead
            get
            {
                // A whitespace-only friendly name also counts as empty, so a friendly name of " "
                // shows the model instead.
                var name = string.IsNullOrWhiteSpace(m_device.FriendlyName) ? m_device.Model : m_device.FriendlyName;
                return name;
            }
        }

        public uint UnitId
        {
            get { return m_device.UnitId; }
        }

        public string NormalGraphicPath
        {
            get { return m_device.GraphicPath; }
        }

        /// <summary>
        /// Uses the same graphic as the normal state, so a device entry has no separate highlight
        /// image.
        /// </summary>
        public string HighlightGraphicPath
        {
            get { return m_device.GraphicPath; }
        }

        public bool CanDelete
        {
            get { return m_canDelete; }
        }

        public DeviceHubItem(IClientDevice clientDevice)
        {
            if (clientDevice == null)
            {
                throw new ArgumentException("clientDevice");
            }

            m_device = clientDevice;
            m_canDelete = true;
        }
    }
}
