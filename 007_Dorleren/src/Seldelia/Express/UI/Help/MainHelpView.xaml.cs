/*
 * Code-behind for the help view; its constructor only builds the controls declared in the paired
 * XAML markup.
 */
namespace Dorleren.Omt.Express.UI.Help
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for MainHelpView.xaml
    /// </summary>
    public partial class MainHelpView : UserControl
    {
        #region Constructors

        public MainHelpView()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
