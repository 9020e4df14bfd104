using System;
using System.Collections.Generic;
using Dorleren.Omt.Device.DataTypes;

namespace Dorleren.Omt.Device.IO
{
    /// <summary>
    /// Abstracts the ANT wireless stick. DeviceIO uses only KeepAlive, and only when a manager was
    /// supplied.
    /// </summary>
    public interface IAntManager
    {
        /// <summary>
        /// Returns the current status of the ANT stick, or, <see cref="AntStickStatus.None"/>
        /// if ANT stick interaction is not supported.
        /// </summary>
        AntStickStatus AntStickStatus { get; }

        /// <summary>
        /// Sets the ANT stick whitelist
        /// </summary>
        bool SetWhitelist(IEnumerable<IDeviceIdentifier> whitelist);

        /// <summary>
        /// Occurs when the ANT stick status changes.  This may require
        /// user interaction on some host platforms.  Not all platforms
        /// may indicate status changes on specific ANT stick types.
        /// </summary>
        event EventHandler<AntStickEventArgs> AntStickStatusChanged;

        /// <summary>
        /// This event occurs when a known paired device issues the
        /// host a connection request.
        /// </summary>
        event EventHandler<DeviceEventArgs> KnownAntDeviceHasNewData;

        /// <summary>
        /// Enables or disables the ANT stick from powering down
        /// If disabled the keepalive time may not be exceeded
        /// </summary>
        /// <param name="enable">Boolean indicating weather to enable/disable the keep alive</param>
        /// <param name="timeout">Requested time the ANT stick should stay on</param>
        void KeepAlive(bool enable, TimeSpan timeout);
    }
}
