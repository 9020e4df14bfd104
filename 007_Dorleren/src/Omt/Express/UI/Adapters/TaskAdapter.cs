using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Adapters
{
    /// <summary>
    /// Wraps a task for binding: raises PropertyChanged for its state when it ends, and lasts at least
    /// the given minimum time so a busy indicator does not flicker. Completion never throws.
    /// </summary>
    public class TaskAdapter : INotifyPropertyChanged
    {
        public TaskAdapter(Task task) : this(task, TimeSpan.Zero)
        {
        }

        public TaskAdapter(Task task, TimeSpan minimumExecutionTime)
        {
            Task = task;
            Completion = WatchTaskAsync(minimumExecutionTime);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task Task { get; }

        /// <summary>Completes once the task has ended and the minimum time has passed.</summary>
        public Task Completion { get; }

        public bool IsCompleted { get; private set; }

        public bool IsNotCompleted => !IsCompleted;

        public bool IsExecuting => IsNotCompleted;

        public bool IsSuccessfullyCompleted => IsCompleted && Task.Status == TaskStatus.RanToCompletion;

        public bool IsCanceled => IsCompleted && Task.IsCanceled;

        public bool IsFaulted => IsCompleted && Task.IsFaulted;

        public AggregateException Exception => IsCompleted ? Task.Exception : null;

        public Exception InnerException => Exception?.InnerException;

        public string ErrorMessage => InnerException?.Message;

        private async Task WatchTaskAsync(TimeSpan minimumExecutionTime)
        {
            try
            {
                await Task.WhenAll(Task, Task.Delay(minimumExecutionTime));
            }
            catch
            {
                // The state of the task is read from the properties below.
            }

            IsCompleted = true;
            var handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }

            handler(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            handler(this, new PropertyChangedEventArgs(nameof(IsNotCompleted)));
            if (Task.IsCanceled)
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsCanceled)));
            }
            else if (Task.IsFaulted)
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsFaulted)));
                handler(this, new PropertyChangedEventArgs(nameof(Exception)));
                handler(this, new PropertyChangedEventArgs(nameof(InnerException)));
                handler(this, new PropertyChangedEventArgs(nameof(ErrorMessage)));
            }
            else
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsSuccessfullyCompleted)));
                OnSucceeded(handler);
            }
        }

        protected virtual void OnSucceeded(PropertyChangedEventHandler handler)
        {
        }
    }

    /// <summary>
    /// A <see cref="TaskAdapter"/> whose task has a result; Result is default until it succeeds.
    /// </summary>
    public class TaskAdapter<TResult> : TaskAdapter
    {
        public TaskAdapter(Task<TResult> task) : this(task, TimeSpan.Zero)
        {
        }

        public TaskAdapter(Task<TResult> task, TimeSpan minimumExecutionTime) : base(task, minimumExecutionTime)
        {
        }

        public new Task<TResult> Task => (Task<TResult>)base.Task;

        public TResult Result => IsSuccessfullyCompleted ? Task.Result : default;

        protected override void OnSucceeded(PropertyChangedEventHandler handler) =>
            handler(this, new PropertyChangedEventArgs(nameof(Result)));
    }
}
