/*
 * Base for screens where the user picks a fixed number of items. Derived classes fill
 * SelectableItems and implement ConfirmSelection. This class enables the confirm command and
 * disables surplus items based on how many items are selected.
 */
using Autofac.Features.OwnedInstances;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public abstract class SelectionViewModel : ViewModelBase
    {
        private readonly INavigationService m_navigationService;
        private readonly Func<ISelectableItem, Owned<SelectableItemDetailsViewModel>> m_itemDetailsFactory;
        private List<ISelectableItem> m_selectableItems;
        private TaskAdapter m_loadingTask;

        protected abstract Task ConfirmSelection(System.Threading.CancellationToken arg);

        /// <summary>
        /// True only when the selected count equals SelectionLimit exactly; with a limit of 1, zero
        /// selected gives false and one gives true.
        /// </summary>
        private bool m_selectionLimitReached => SelectableItems.Count(x => x.IsSelected) == SelectionLimit;
        public AsyncCommand ConfirmSelectionCommand { get; }
        public System.Windows.Input.ICommand ViewDetailsCommand { get; }
        public int SelectionLimit { get; set; }

        public List<ISelectableItem> SelectableItems
        {
            get { return m_selectableItems; }
            set { Set(ref m_selectableItems, value); }
        }

        public TaskAdapter LoadingTask
        {
            get { return m_loadingTask; }
            set { Set(ref m_loadingTask, value); }
        }

        protected SelectionViewModel(INavigationService navigationService, Func<ISelectableItem, Owned<SelectableItemDetailsViewModel>> itemDetailsFactory)
        {
            m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            m_itemDetailsFactory = itemDetailsFactory ?? throw new ArgumentNullException(nameof(itemDetailsFactory));
            SelectionLimit = 1;
            // Starts empty, so the selection count works before any items load.
            SelectableItems = new List<ISelectableItem>();
            ConfirmSelectionCommand = new AsyncCommand(ConfirmSelection, CanExecute);
            ViewDetailsCommand = new RelayCommand<ISelectableItem>(ViewDetails);
        }

        public void UpdateDisabledStates()
        {
            // Selected items are left alone. With a limit of 1 and items A, B and C, selecting A
            // disables B and C, and deselecting A re-enables them.
            var unselectedItems = SelectableItems.Where(x => x.IsSelected == false);
            foreach (ISelectableItem selectableItemViewModel in unselectedItems)
            {
                selectableItemViewModel.IsDisabled = m_selectionLimitReached;
            }
        }

        private void ViewDetails(ISelectableItem selectableItem)
        {
            // The factory returns an Owned wrapper, and that wrapper itself is handed to
            // navigation.
            m_navigationService.Navigate(m_itemDetailsFactory(selectableItem));
        }

        private bool CanExecute(object obj)
        {
            // Confirmation is possible only at exactly the limit, never below it.
            return m_selectionLimitReached;
        }
    }
}
