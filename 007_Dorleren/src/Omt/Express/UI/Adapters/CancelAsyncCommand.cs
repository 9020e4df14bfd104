/*
 * Cancel button for an async command. The owning command calls NotifyCommandStarting and
 * NotifyCommandFinished around each run, and CanExecute is true only between those calls and until
 * Execute has cancelled. The source is replaced only at the next start after a cancellation, so a
 * token that was never cancelled carries over from run to run.
 */
using System;
using System.Threading;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Adapters
{
    /// <summary>
    /// Cancels the running execution of an async command; each execution gets a new token.
    /// </summary>
    public sealed class CancelAsyncCommand : ICommand
    {
        private CancellationTokenSource m_cts = new CancellationTokenSource();
        private bool m_commandExecuting;

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public CancellationToken Token => m_cts.Token;

        public void NotifyCommandStarting()
        {
            m_commandExecuting = true;
            if (!m_cts.IsCancellationRequested)
            {
                return;
            }

            m_cts = new CancellationTokenSource();
        }

        public void NotifyCommandFinished() => m_commandExecuting = false;

        public bool CanExecute(object parameter) => m_commandExecuting && !m_cts.IsCancellationRequested;

        public void Execute(object parameter)
        {
            m_cts.Cancel();
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
