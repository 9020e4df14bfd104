/*
 * A transform rule for updates that would remove DeviceConstants.Nuvi500TopoMapPart. It returns a
 * new request whose removal list lacks that part, and otherwise returns the request unchanged.
 * Both paths complete synchronously.
 */
using System.Linq;
using System.Threading.Tasks;

using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Service.Shared.Device;
using Dorleren.Omt.Service.Update.Map.Transform;

using NLog;

namespace Dorleren.Omt.Service.Operation.Map.Rules
{
    /// <summary>
    /// Keeps the preloaded topo map of a Nuvi 500 off the update's removal list, so a map update leaves it
    /// installed.
    /// </summary>
    public class Nuvi500Rule : ITransformRule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public Task<IUpdateMapRequest> EvaluateAsync(IUpdateMapRequest request, IDeviceIO deviceIO)
        {
            var partNumbersToRemove = request.MapUpdate.PartNumbersToRemove;
            // When the topo part is absent, the same request object is returned as it came.
            if (!partNumbersToRemove.Contains(DeviceConstants.Nuvi500TopoMapPart))
            {
                Logger.Info("Nuvi500 rule does not apply. The update does not remove the topo map.");
                return Task.FromResult(request);
            }

            Logger.Info("Nuvi500 rule applies! Keeping the topo map.");
            // The list is filtered rather than edited, so other part numbers keep their order and
            // every repeated entry of the topo part is dropped.
            var transform = DeviceMapUpdateTransform.TransformPartNumbersToRemove(request.MapUpdate,
                partNumbersToRemove.Where(x => x != DeviceConstants.Nuvi500TopoMapPart).ToList());
            return Task.FromResult((IUpdateMapRequest)UpdateMapRequestTransform.TransformMapUpdate(request, transform));
        }
    }
}
