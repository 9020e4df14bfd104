/*
 * Code-behind for the traffic-subscription unlock view; it only loads its markup.
 */
namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class TrafficSubscriptionUnlocksView
    {
        public TrafficSubscriptionUnlocksView()
        {
            InitializeComponent();
        }
    }
}
