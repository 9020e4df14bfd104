using System;
using System.Windows.Input;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight.Command;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    /// <summary>
    /// Modal for a traffic subscription that is unlocked on the device's mount: there is nothing
    /// to download, so it only tells the user so and closes.
    /// </summary>
    public class TrafficSubscriptionUnlocksViewModel : DialogViewModelBase
    {
        public TrafficSubscriptionUnlocksViewModel(string partNumber)
        {
            PartNumber = partNumber ?? throw new ArgumentNullException(nameof(partNumber));
            OkCommand = new RelayCommand(CloseDialog);
        }

        public override string Title => Resources.TrafficTitle;

        public string PartNumber { get; }

        public ICommand OkCommand { get; }
    }
}
