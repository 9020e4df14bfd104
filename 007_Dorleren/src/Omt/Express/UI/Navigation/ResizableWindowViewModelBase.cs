using GalaSoft.MvvmLight;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// ViewModelBase subclass for use by viewmodels that will have an instance of ResizableWindow as their
    /// View.
    /// </summary>
    public abstract class ResizableWindowViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Default window title; subclasses may override it.
        /// </summary>
        public virtual string Title { get; } = DorlerenExpress;
        
        protected ResizableWindowViewModelBase()
        { }

        private const string DorlerenExpress = "Dorleren Express";
    }
}
