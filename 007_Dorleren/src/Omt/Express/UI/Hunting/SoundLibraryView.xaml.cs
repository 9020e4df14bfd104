/*
 * Keeps the library list following updates: while the data context is a SoundLibraryViewModel,
 * each library update scrolls the list to its first updated item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace Dorleren.Omt.Express.UI.Hunting
{
    /// <summary>
    /// Interaction logic for SoundLibraryView.xaml
    /// </summary>
    public partial class SoundLibraryView : UserControl
    {
        public SoundLibraryView()
        {
            InitializeComponent();
        }

        private void SoundLibraryView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the previous view model stops a replaced instance from still
            // scrolling this list.
            if (e.OldValue is SoundLibraryViewModel oldVm)
            {
                oldVm.SoundLibraryUpdated -= OnSoundLibraryUpdated;
            }

            if (e.NewValue is not SoundLibraryViewModel vm)
                return;

            vm.SoundLibraryUpdated += OnSoundLibraryUpdated;
        }

        private void OnSoundLibraryUpdated(object sender, SoundLibraryViewModel.SoundLibraryUpdatedEventArgs e)
        {
            // Null arguments or an empty update set leave the scroll position unchanged.
            if (e?.UpdatedItems == null || !e.UpdatedItems.Any())
            {
                return;
            }

            ui_SoundLibraryView_LibraryList.ScrollIntoView(e.UpdatedItems.First());
        }
    }
}
