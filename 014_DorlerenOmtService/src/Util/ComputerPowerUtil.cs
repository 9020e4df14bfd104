using System;
using System.Runtime.InteropServices;
using NLog;

namespace Dorleren.Omt.Service.Util
{
    /// <summary>
    /// Keeps the computer awake while a long install runs, through the execution state of
    /// Windows. Where that call is missing the computer's sleep is left as it is.
    /// </summary>
    public class ComputerPowerUtil : IComputerPowerUtil
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const uint EsContinuous = 0x80000000;
        private const uint EsSystemRequired = 0x00000001;

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint SetThreadExecutionState(uint esFlags);

        public bool TryPreventComputerSleep() => TrySetState(EsContinuous | EsSystemRequired);

        public bool TryRestoreComputerSleep() => TrySetState(EsContinuous);

        private static bool TrySetState(uint state)
        {
            try
            {
                return SetThreadExecutionState(state) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                Logger.Info("The computer's sleep cannot be changed here: {0}", e.Message);
                return false;
            }
        }
    }
}
