using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// Displays marine charts for the subscription.
    /// </summary>
    public partial class MarineUpdatesPodView : UserControl
    {
        /// <inheritdoc />
        public MarineUpdatesPodView()
        {
            // Loads the XAML layout; the view sets up no state of its own.
            InitializeComponent();
        }
    }
}
