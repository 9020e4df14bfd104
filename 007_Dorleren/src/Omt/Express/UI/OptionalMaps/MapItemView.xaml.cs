using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.OptionalMaps
{
    /// <summary>
    /// UI for each map item in the MyMaps and AppMaps list. The available regions will be home to the map data, along with storage location
    /// check boxes and the display name.
    /// </summary>
    public partial class MapItemView : UserControl
    {
        #region Constructors

        public MapItemView()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// This is null while DataContext is not a MapItemViewModel, so the handlers below do
        /// nothing in that case.
        /// </summary>
        private MapItemViewModel ViewModel => DataContext as MapItemViewModel;
        #endregion
        #region Event Handlers

        /// <summary>
        /// Hover state goes to the parent so it can recompute the storage delta shown while the
        /// pointer is over a checkbox.
        /// </summary>
        private void PrimaryCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            ViewModel?.PrimaryHoverChanged(true);
        }

        private void PrimaryCheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
            ViewModel?.PrimaryHoverChanged(false);
        }

        private void UpdateCheckBox_MouseEnter(object sender, MouseEventArgs e)
        {
            ViewModel?.UpdateHoverChanged(true);
        }

        private void UpdateCheckBox_MouseLeave(object sender, MouseEventArgs e)
        {
            ViewModel?.UpdateHoverChanged(false);
        }

        #endregion
    }
}
