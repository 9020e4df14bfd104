/*
 * A consent detail with title, body and consent state, loaded asynchronously with cancellation,
 * plus an event that requests a consent refresh.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Service.Consent;

namespace Dorleren.Omt.Express.UI.DeviceDashboard
{
    public interface IConsentDetail
    {
        event Action ConsentRefreshRequested;
        string Title { get; }
        string Body { get; }
        ConsentState ConsentState { get; }
        Task LoadAsync(CancellationToken token);
    }
}
