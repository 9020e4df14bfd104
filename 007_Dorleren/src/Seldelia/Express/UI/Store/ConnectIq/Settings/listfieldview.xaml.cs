namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    using System.Windows.Controls;

    /// <summary>
    /// A control view for a ConnectIq list setting
    /// </summary>
    public partial class ListFieldView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListFieldView" /> class.
        /// </summary>
        public ListFieldView()
        {
            // This loads the XAML, which binds the combo box to ListOptions and
            // SelectedOptionIndex.
            InitializeComponent();
        }
    }
}
