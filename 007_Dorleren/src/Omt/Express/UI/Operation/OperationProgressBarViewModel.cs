/*
 * Polls a supplied progress function every half second and publishes each result as the bindable
 * Progress property until it is disposed.
 */
using System;
using GalaSoft.MvvmLight;
using System.Windows.Threading;
using Operations;

namespace Dorleren.Omt.Express.UI.Operation
{
    public class OperationProgressBarViewModel : ObservableObject, IDisposable
    {
        private readonly DispatcherTimer _progressTimer;
        private readonly Func<OperationProgress> _progressFunc;
        private OperationProgress _progress;

        public OperationProgressBarViewModel(Func<OperationProgress> progressFunc)
        {
            _progressFunc = progressFunc;

            // A DispatcherTimer ticks on the dispatcher of the thread that creates it. The
            // function runs there, and Progress changes reach bindings on that thread.
            _progressTimer = new DispatcherTimer();
            _progressTimer.Tick += OnProgressTimerTick;
            _progressTimer.Interval = TimeSpan.FromMilliseconds(500);
            _progressTimer.Start();
        }

        public void Dispose()
        {
            // Stopping the timer and unhooking the handler ends the polling; until Dispose, the
            // timer keeps calling the function.
            _progressTimer.Stop();
            _progressTimer.Tick -= OnProgressTimerTick;
        }

        public OperationProgress Progress
        {
            get => _progress;

            private set => Set(nameof(Progress), ref _progress, value);
        }

        private void OnProgressTimerTick(object sender, EventArgs e)
        {
            Progress = _progressFunc();
        }
    }
}
