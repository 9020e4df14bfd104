/*
 * Windows device that carries a RawId string besides the base identifier; RawId takes no part in
 * equality.
 */
using System;

namespace DeviceManagement
{
    internal sealed class WinDevice : Device
    {
        public WinDevice(string id, DeviceType deviceType, DateTime mountTime, string rawId)
            : base(id, deviceType, mountTime)
        {
            RawId = rawId;
        }

        public string RawId { get; }
    }
}
