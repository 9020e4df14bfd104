using System;
using Dorleren.Omt.Service.ConnectIq;

namespace Dorleren.Omt.Service.Update.ConnectIq
{
    /// <summary>
    /// Represents a iq application running on the device or stored in the local database.
    /// </summary>
    public interface IIqItem : IUpdate
    {
        /// <summary>
        /// Gets the application identifier.
        /// </summary>
        ///
        /// <value>
        /// The identifier of the application.
        /// </value>
        Guid AppId { get; }

        /// <summary>
        /// Gets the name of the developer.
        /// </summary>
        ///
        /// <value>
        /// The name of the developer.
        /// </value>
        string DeveloperName { get; }

        /// <summary>
        /// Gets the size.
        /// </summary>
        ///
        /// <value>
        /// The size.
        /// </value>
        long Size { get; }

        /// <summary>
        /// Gets the internal version number for the latest version of this app.  0 means omt does not know of a newer version.
        /// </summary>
        ///
        /// <value>
        /// The latest internal version number.
        /// </value>
        uint LatestInternalVersionNumber { get; }

        /// <summary>
        /// Gets the name of the latest version.
        /// </summary>
        ///
        /// <value>
        /// The name of the latest version.
        /// </value>
        string LatestVersionName { get; }

        /// <summary>
        /// Gets a value indicating whether [permissions changed].
        /// </summary>
        ///
        /// <value>
        /// <c>true</c> if [permissions changed]; otherwise, <c>false</c>.
        /// </value>
        bool PermissionsChanged { get; }

        /// <summary>
        /// Gets the permissions.
        /// </summary>
        ///
        /// <value>
        /// The permissions.
        /// </value>
        Permission Permissions { get; }

        /// <summary>
        /// True if this app has settings to be sent to the device.
        /// </summary>
        bool HasSettings { get; }
        /// <summary>
        /// Type has no documentation comment. AppType is declared outside this file, so what its
        /// values mean is not settled here.
        /// </summary>
        AppType Type { get; }
    }

    /// <summary>
    /// Permission bits, bit-wise match ciq-omt-on-device.json
    /// </summary>
    [System.Flags]
    public enum Permission
    {
        /// <summary>
        /// The leading zero digits differ between members but do not affect any value. Each member
        /// is a single bit, so a set of permissions is a bitwise OR of members and None is zero.
        /// </summary>
        None = 0x0000000,
        /// <summary>
        /// Test for a permission with HasFlag or a bitwise AND, not with equality, because an app
        /// usually holds several bits at once. For example, Positioning | Sensor is 0x5.
        /// </summary>
        Positioning = 0x0000001,
        Steps = 0x0000002,
        Sensor = 0x0000004,
        Fit = 0x0000008,
        Communications = 0x0000010,
        UserProfile = 0x0000020,
        PersistedLocations = 0x0000040,
        SensorHistory = 0x0000080,
        FitContributor = 0x0000100,
        PersistedContent = 0x0000200,
        Background = 0x0000400,
        Ant = 0x0000800,
        PushNotification = 0x0001000,
        SensorLogging = 0x0002000,
        /// <summary>
        /// This value is 0x4000, the next bit after SensorLogging at 0x2000, even though it is
        /// written with fewer digits. The summary says these bits match a device-side file, so new
        /// bits have to stay in step with that file rather than being chosen freely.
        /// </summary>
        BluetoothLowEnergy = 0x004000
    }
}
