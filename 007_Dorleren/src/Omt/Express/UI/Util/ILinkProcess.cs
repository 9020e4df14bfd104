using System;

namespace Dorleren.Omt.Express.UI.Util
{
    public interface ILinkProcess
    {
        void Start(string linkAddress, string args = null);
        bool TryStart(string linkAddress, string args = null);
        /// <summary>
        /// A null timeout is passed through to the implementation, which decides what it means.
        /// </summary>
        bool TryStartAndWait(string linkAddress, string args = null, TimeSpan? timeout = null);

        /// <summary>
        /// Starts the maker's dash cam player installed on this computer; false when it cannot.
        /// </summary>
        bool TryLaunchDorlerenDashCam();
    }
}
