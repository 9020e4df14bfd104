using System;
using System.Threading;
using System.Threading.Tasks;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Shows a spinning wheel and will wait until the given task completes, then close the dialog.
    /// </summary>
    public class WaitModalViewModel : DialogViewModelBase
    {
        public AsyncCommand ObserveTaskCommand { get; }
        
        /// <summary>
        /// The task is only observed once the command runs, usually when the view loads.
        /// </summary>
        public WaitModalViewModel(Task task)
        {
            ObserveTaskCommand = new AsyncCommand(token => ObserveTaskAsync(task, token));
        }

        private async Task ObserveTaskAsync(Task task, CancellationToken token)
        {
            // Waits for both the task and a minimum delay, so a fast task does not make the dialog
            // flash.
            var minimumWait = Task.WhenAll(task, Task.Delay(UiConstants.MiniumExecutionTimeLong, token));

            try
            {
                // Dismiss the dialog and continue at the calling point.
                await minimumWait;
                CloseDialog();
            }
            catch (Exception)
            {
                // Do not proceed.
                CancelDialog();
            }
        }
    }
}
