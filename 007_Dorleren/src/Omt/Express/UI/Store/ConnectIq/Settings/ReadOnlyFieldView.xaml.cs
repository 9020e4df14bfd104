using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
    /// <summary>
    ///     ReadOnly Field View class.
    /// </summary>
    /// <seealso cref="UserControl" />
    public partial class ReadOnlyFieldView
    {
        /// <summary>Initializes a new instance of the <see cref="ReadOnlyFieldView"/> class.</summary>
        public ReadOnlyFieldView()
        {
            // Builds the title and prompt text blocks, which bind to ConfigTitle and ConfigPrompt.
            InitializeComponent();
        }
    }
}
