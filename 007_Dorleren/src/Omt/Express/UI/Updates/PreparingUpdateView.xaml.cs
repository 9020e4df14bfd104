/*
 * Code-behind for the preparing-update view that just loads its markup.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Updates
{
    public partial class PreparingUpdateView : UserControl
    {
        public PreparingUpdateView()
        {
            InitializeComponent();
        }
    }
}
