/*
 * Shared state for the add-device flow, holding which help device is chosen; ResetSession clears
 * it to None.
 */
using Dorleren.Omt.Express.UI.AddDevice.Help;

namespace Dorleren.Omt.Express.UI.Navigation
{
    public class AddDeviceSession
    {
        public AddHelpDevice HelpDeviceType { get; set; }

        public void ResetSession()
        {
            HelpDeviceType = AddHelpDevice.None;
        }
    }
}
