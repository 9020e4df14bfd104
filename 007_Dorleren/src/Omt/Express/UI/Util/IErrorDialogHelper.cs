/*
 * Error dialog entry points for credential requests and for tracker, ANT authentication and
 * computer time errors. All of them except the time-error handler return a bool.
 */
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Util
{
    public interface IErrorDialogHelper
    {
        Task<bool> RequestNewOAuthCredentialsAsync();
        bool RequestNewDIOAuthCredentials();
        Task<bool> HandleActiveTrackerErrorAsync();
        Task<bool> RequestOAuthCredentialsForWifiAsync();
        bool HandleAntAuthenticationError();
        void HandleComputerTimeError();
    }
}
