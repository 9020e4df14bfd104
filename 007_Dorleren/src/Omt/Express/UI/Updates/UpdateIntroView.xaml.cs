/*
 * Code-behind that only loads the update intro view's markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class UpdateIntroView : UserControl
    {
        public UpdateIntroView() => InitializeComponent();
    }
}
