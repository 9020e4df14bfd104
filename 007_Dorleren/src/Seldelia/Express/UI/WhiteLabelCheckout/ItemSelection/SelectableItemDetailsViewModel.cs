/*
 * Holds one selectable item for a details page opened from the selection list; it requires a
 * non-null item and always allows navigating away.
 */
using Dorleren.Omt.Express.UI.Navigation;
using GalaSoft.MvvmLight;
using System;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public class SelectableItemDetailsViewModel:ViewModelBase, INavigateAware
    {
        public bool CanGoBack { get { return true; } }
        public bool CanGoBackToRoot { get { return true; } }
        public ISelectableItem SelectedItem { get; }

        /// <summary>
        /// The empty accessors discard handlers, so subscribers are never notified.
        /// </summary>
        public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        public SelectableItemDetailsViewModel(ISelectableItem selectedItem)
        {
            SelectedItem = selectedItem ?? throw new ArgumentNullException(nameof(selectedItem));
        }


        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
        {
            return true;
        }
    }
}
