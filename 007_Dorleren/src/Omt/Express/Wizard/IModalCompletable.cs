using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.Wizard
{
    /// <summary>
    /// A step of a wizard shown in a dialog: it completes with a result and can be closed.
    /// </summary>
    public interface IModalCompletable<out T> : ICompletable<T>, ICloseableView
    {
    }
}
