/*
 * Outcome states of a found device item; their declared order is the display order used when
 * sorting found devices, valid ones first.
 */
using Dorleren.Omt.Device.DataTypes;
using System.Runtime.CompilerServices;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    public enum NewDeviceState
    {
        ValidDevice,

        FailedServerCommunication,

        IncompatibleDevice,

        InvalidDevice,
    }
}
