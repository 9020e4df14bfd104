/*
 * Carries the map, install option and action for one map operation, plus a cancellation source
 * that code in this assembly assigns and later triggers through Cancel.
 */
using Networking.Omt.Dto.UniversalMaps;
using System.Threading;

namespace Operations.Map
{
    public class UniversalMapRequest
    {
        public UniversalMapRequest(UniversalMap map, MapInstallOption option, MapAction action)
        {
            Map = map;
            Option = option;
            MapAction = action;
        }

        public UniversalMap Map { get; }

        public MapInstallOption Option { get; }

        public MapAction MapAction { get; }

        internal CancellationTokenSource CancellationTokenSource { get; set; }

        /// <summary>
        /// CancellationTokenSource must be assigned before this is called.
        /// </summary>
        internal void Cancel()
        {
            CancellationTokenSource.Cancel();
        }
    }
}
