/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using Dorleren.Omt.Express.Properties;

namespace Dorleren.Omt.Express.UI.Settings
{
    public partial class AboutView : UserControl
    {
        public AboutView()
        {
            this.InitializeComponent();
        }
    }
}
