using Dorleren.Seldelia.Device.DataTypes;
using Dorleren.Seldelia.Service.Subscription;

namespace Dorleren.Seldelia.Express.Util
{
    /// <summary>
    /// Published when an app update is found, carrying its version text.
    /// </summary>
    public record VelopackUpdateFoundMessage(string Version) : IMessage;
}
