using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    ///     String Field View class.
    /// </summary>
    /// <seealso cref="UserControl" />
    public partial class StringFieldView
    {
        /// <summary>Initializes a new instance of the <see cref="StringFieldView" /> class.</summary>
        public StringFieldView()
        {
            // Builds the text box, which binds to StringValue and updates the source on every
            // keystroke.
            InitializeComponent();
        }
    }
}
