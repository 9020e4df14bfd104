/*
 * Immutable message that carries the version of an update that was found; as a record it compares
 * by value.
 */
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Service.Subscription;

namespace Dorleren.Omt.Express.Util
{
    public record VelopackUpdateFoundMessage(string Version) : IMessage;
}
