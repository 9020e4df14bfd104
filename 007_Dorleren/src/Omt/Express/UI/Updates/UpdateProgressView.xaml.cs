using System.Windows.Controls;
using Dorleren.Omt.Express.Common.Localization;
using Dorleren.Omt.Express.Common.StringFormatters;

namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class UpdateProgressView : UserControl
    {
        /// <summary>
        /// The view has no code behind; its content comes from the XAML.
        /// </summary>
        public UpdateProgressView()
        {
            InitializeComponent();
        }
    }
}
