/*
 * A ComboBox that selects its first item when it loads and returns to it whenever the selection
 * becomes empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Controls
{
    internal sealed class ZeroComboBox : ComboBox
    {
        public ZeroComboBox()
        {
            Loaded += TestComboBox_Loaded;
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base handler reports the empty selection first; setting index 0 afterwards
            // raises a further selection change.
            base.OnSelectionChanged(e);

            //We want the combo box to be always defaulted to zero.
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }

        private void TestComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= TestComboBox_Loaded;
            SelectedIndex = 0;
        }
    }
}
