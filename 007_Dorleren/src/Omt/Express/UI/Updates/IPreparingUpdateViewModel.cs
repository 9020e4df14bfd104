namespace Dorleren.Omt.Express.UI.Updates
{
    /// <summary>
    /// Represents a view that does not yet have an update progress. Some views may connect
    /// to the device without progress, or perform other work right after the download had completed.
    /// </summary>
    public interface IPreparingUpdateViewModel
    {
        string Title { get; }
        string SpinnerText { get; }
    }
}
