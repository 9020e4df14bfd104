using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Store
{
    /// <summary>
    /// Store item view.
    /// </summary>
    public partial class StoreItemView : UserControl
    {
        public StoreItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to the view model's request to play the audio preview.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The routed data.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A handler is added on every Loaded event, so reloading the view adds duplicate
            // handlers; DataContext must already be set here.
            var vm = DataContext as IStoreItemViewModel;
            if (vm != null)
            {
                vm.PlayAudio += (s, args) =>
                {
                    // Stopping and rewinding first makes repeated play requests restart the
                    // preview from the start; this needs LoadedBehavior Manual.
                    ui_StoreItemView_PreviewMediaElement.Stop();
                    ui_StoreItemView_PreviewMediaElement.Position = System.TimeSpan.Zero;
                    ui_StoreItemView_PreviewMediaElement.Play();
                };
            }
        }
    }
}
