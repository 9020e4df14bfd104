/*
 * Base for dialog view models. RequestClose is raised on the application dispatcher with true for
 * accept and false for cancel. Cancelling runs the OnCancel hook first, so the generic subclass
 * resets Result before listeners see the close.
 */
using System;
using GalaSoft.MvvmLight;
using System.Windows;

namespace Dorleren.Omt.Express.UI.Navigation;

public abstract class DialogViewModelBase : ViewModelBase, ICloseableView, ICloseable
{
    public const string DorlerenExpressTitle = "Dorleren Express";

    public event EventHandler<RequestCloseEventArgs> RequestClose;

    /// <summary>
    /// Marshalled onto the UI thread, so it can be called from background continuations.
    /// </summary>
    protected void CloseDialog() => Application.Current.Dispatcher.Invoke(() =>
    {
        RequestClose?.Invoke(this, new RequestCloseEventArgs(true));
    });

    protected void CancelDialog()
    {
        OnCancel();
        Application.Current.Dispatcher.Invoke(() =>
        {
            RequestClose?.Invoke(this, new RequestCloseEventArgs(false));
        });
    }

    public virtual string Title => DorlerenExpressTitle;

    /// <summary>
    /// Returns true by default, so the dialog may always close unless a subclass overrides this.
    /// </summary>
    public virtual bool CanClose => true;

    public virtual void OnClose()
    {
    }

    protected virtual void OnCancel()
    {
    }
}

public abstract class DialogViewModelBase<T> : DialogViewModelBase, IResult<T>
{
    public T Result { get; protected set; }

    protected override void OnCancel() => Result = default;
}
