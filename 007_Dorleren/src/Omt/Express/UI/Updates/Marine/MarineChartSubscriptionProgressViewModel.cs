/*
 * Mirrors the bulk software progress model for a chart subscription update operation. A one-second
 * timer, first firing one second after construction, copies percent complete, time remaining and
 * both rates into the inherited progress properties. A null rate is shown as 0. Ticks run on a
 * thread-pool thread until Dispose releases the timer.
 */
using System;
using System.Threading;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Operation;
using Operations;
using Operations.Marine;
using Dorleren.Omt.Service.Marine;

namespace Dorleren.Omt.Express.UI.Updates.Marine
{
    public class MarineChartSubscriptionProgressViewModel : GenericProgressViewModel, IDisposable
    {
        private readonly MarineChartSubscriptionUpdateOperation _op;
        private readonly Timer _timer;

        public MarineChartSubscriptionProgressViewModel(MarineChartSubscriptionUpdateOperation op)
        {
            _op = op;
            _timer = new Timer(TimerTick, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        private void TimerTick(object state)
        {
            var progress = _op.GetProgress();
            PercentComplete = progress.PctComplete;
            TimeRemaining = progress.Timeleft;
            DownloadRate = progress.DownloadRate ?? 0;
            TransferRate = progress.TransferRate ?? 0;
        }
    }
}
