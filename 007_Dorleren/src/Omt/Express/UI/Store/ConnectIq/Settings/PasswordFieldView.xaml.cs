namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    using System.Windows.Controls;

    /// <summary>Password Field View class.</summary>
    /// <seealso cref="System.Windows.Controls.UserControl" />
    public partial class PasswordFieldView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="PasswordFieldView" /> class.</summary>
        public PasswordFieldView()
        {
            // Builds the named elements in the XAML; the text box and check box take their values
            // from the data context bindings.
            InitializeComponent();
        }
    }
}
