/*
 * Routes property change notifications to the UI dispatcher, whichever thread raises them.
 */
using System;
using System.Linq.Expressions;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;

namespace Dorleren.Omt.Express.Util
{
    public abstract class NotifyOnUIThreadObservableObject : ObservableObject
    {
        public override void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // CheckBeginInvokeOnUI runs the call at once when already on the UI thread and
            // otherwise queues it, so a caller on another thread can return before handlers run.
            DispatcherHelper.CheckBeginInvokeOnUI(() => base.RaisePropertyChanged(propertyExpression));
        }

        public override void RaisePropertyChanged(string propertyName)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() => base.RaisePropertyChanged(propertyName));
        }
    }
}
