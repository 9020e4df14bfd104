/*
 * Contract for driving the taskbar button's progress display. It can be bound to a progress
 * aggregator, or switched to reset, success, error or pending-user-action states.
 */
using System.Windows.Shell;
using Dorleren.Omt.Express.Progress;

namespace Dorleren.Omt.Express.UI.Util
{
    // https://stackoverflow.com/questions/32067972/controlling-taskbar-button-badge-overlay-from-view-models-in-wpf
    public interface ITaskBarInfo
    {
        TaskbarItemProgressState State { get; }
        IProgressAggregator Source { get; }

        void Reset();
        void SetProgressSource(IProgressAggregator source);
        void ShowSuccess();
        void ShowError();
        void ShowPendingUserAction();
    }
}
