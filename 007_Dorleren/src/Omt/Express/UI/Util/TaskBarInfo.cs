/*
 * Holds the state of the program's taskbar button for binding. Either it follows a progress
 * aggregator, switching between Indeterminate and Normal as the aggregator's IsIndeterminate
 * changes, or it shows a fixed mark with no source. SetProgressSource attaches a source and reads
 * it at once. Reset and the Show methods clear the source before setting a state, so a later
 * change in the old aggregator can't overwrite the mark.
 */
using System.ComponentModel;
using System.Windows.Shell;
using Dorleren.Omt.Express.Progress;
using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// The state of the program's taskbar button: the progress source it follows, or the success,
    /// error and waiting-for-the-user marks.
    /// </summary>
    public class TaskBarInfo : ObservableObject, ITaskBarInfo
    {
        private TaskbarItemProgressState m_state;
        private IProgressAggregator m_source;

        public TaskbarItemProgressState State
        {
            get => m_state;
            private set => Set(ref m_state, value);
        }

        public IProgressAggregator Source
        {
            get => m_source;
            // The handler moves from the old source to the new one, so at most one source is
            // listened to. A source that doesn't implement INotifyPropertyChanged is read only
            // once, by SetProgressSource.
            private set
            {
                if (m_source is INotifyPropertyChanged old)
                {
                    old.PropertyChanged -= OnSourcePropertyChanged;
                }

                Set(ref m_source, value);
                if (m_source is INotifyPropertyChanged source)
                {
                    source.PropertyChanged += OnSourcePropertyChanged;
                }
            }
        }

        public void Reset()
        {
            Source = null;
            State = TaskbarItemProgressState.None;
        }

        public void SetProgressSource(IProgressAggregator source)
        {
            Source = source;
            Refresh();
        }

        /// <summary>
        /// Success uses Normal, the same state that determinate progress shows.
        /// </summary>
        public void ShowSuccess() => Show(TaskbarItemProgressState.Normal);

        public void ShowError() => Show(TaskbarItemProgressState.Error);

        public void ShowPendingUserAction() => Show(TaskbarItemProgressState.Paused);

        private void Show(TaskbarItemProgressState state)
        {
            Source = null;
            State = state;
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) => Refresh();

        private void Refresh()
        {
            // With no source, as after Reset or a Show, the state is left as it is.
            if (m_source == null)
            {
                return;
            }

            State = m_source.IsIndeterminate ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.Normal;
        }
    }
}
