/*
 * Finds out which of two named processes is running and maps the result to a resource string for
 * display. GetProcessConflict's result is meant to be passed to GetAntProcessBodyText.
 */
using System.Diagnostics;
using System.Linq;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.Util
{
    public class AntProcessUtilities
    {
        private const string AntAgent = "ANT Agent";
        private const string VectorUpdater = "vector-updater";

        public static AntProcessName GetProcessConflict()
        {
            // The agent is checked first, so AntAgent is reported when both processes are running.
            // Unknown means neither was found by name.
            if (Process.GetProcessesByName(AntAgent).Any())
            {
                return AntProcessName.AntAgent;
            }
            
            if (Process.GetProcessesByName(VectorUpdater).Any())
            {
                return AntProcessName.VectorUpdater;
            }

            return AntProcessName.Unknown;
        }

        public static string GetAntProcessBodyText(AntProcessName process)
        {
            switch (process)
            {
                case AntProcessName.AntAgent:
                    return Resources.AntStickInUseBodyAntAgent;
                case AntProcessName.VectorUpdater:
                    return Resources.AntStickInUseBodyVector;
                case AntProcessName.Unknown:
                // Unknown and any other enum value fall back to the generic text.
                default:
                    return Resources.AntStickInUseBodyUnknownApp;
            }
        }
    }
}
