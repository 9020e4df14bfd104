using System.Windows;
using System.Windows.Controls;
using Dorleren.Seldelia.Express.Properties;

namespace Dorleren.Seldelia.Express.UI.Settings
{
    public partial class AboutView : UserControl
    {
        /// <summary>
        /// Loads the markup of this view.
        /// </summary>
        public AboutView()
        {
            this.InitializeComponent();
        }
    }
}
