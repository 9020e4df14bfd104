/*
 * Code-behind for a single sound slot's view; its constructor only builds the controls declared in
 * the paired XAML.
 */
namespace Dorleren.Omt.Express.UI.Hunting
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SoundItemView.xaml
    /// </summary>
    public partial class SoundItemView : UserControl
    {
        #region Public Constructors

        public SoundItemView()
        {
            InitializeComponent();
        }

        #endregion Public Constructors
    }
}
