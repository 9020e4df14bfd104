namespace Dorleren.Omt.Express.UI.Navigation
{
    public interface ICloseableView : ICloseable
    {
        /// <summary>
        /// Gets a value indicating whether this view can be closed.
        /// </summary>
        bool CanClose { get; }

        /// <summary>
        /// Called when this view is closing.
        /// </summary>
        void OnClose();
    }
}
