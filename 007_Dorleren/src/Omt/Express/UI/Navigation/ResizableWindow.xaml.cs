/*
 * A window that switches to right-to-left flow before loading its XAML when either the current
 * culture or the current UI culture is right-to-left; otherwise the default direction stays.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Shell;

namespace Dorleren.Omt.Express.UI.Navigation
{
    /// <summary>
    /// Interaction logic for ResizableWindow.xaml
    /// </summary>
    public partial class ResizableWindow : Window
    {
        public ResizableWindow()
        {
            if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft || CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }
            
            InitializeComponent();
        }
    }
}
