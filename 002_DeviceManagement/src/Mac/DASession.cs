/*
 * Declares a disk session handle. The owned form releases its reference through CFObject's
 * CFRelease.
 */
namespace DeviceManagement.Mac
{
    class OwnedDASession : DASession
    {
        public OwnedDASession() : base(true)
        {
        }
    }

    abstract class DASession : CFObject
    {
        protected DASession(bool ownsHandle) : base(ownsHandle)
        {
        }
    }
}
