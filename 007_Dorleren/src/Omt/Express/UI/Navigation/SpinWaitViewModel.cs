/*
 * Dialog view model with required title and body text, closed by calling Close.
 */
namespace Dorleren.Omt.Express.UI.Navigation
{
    public class SpinWaitViewModel : DialogViewModelBase
    {
        public required string TitleText { get; init; }

        public required string BodyText { get; init; }

        public void Close()
        {
            CloseDialog();
        }
    }
}
