/*
 * One entry in a selection list, wrapping a value of type T with display text and images. Its
 * select command toggles the privately set IsSelected flag and swaps the button caption between
 * the Select and Selected resources. It then calls back the owner, which can adjust IsDisabled.
 */
using Dorleren.Omt.Express.UI.Util;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout.ItemSelection
{
    public class SelectableItemViewModel<T>:ViewModelBase, ISelectableItem
    {
        private bool m_isSelected;
        private bool m_isDisabled;
        private string m_selectButtonText;
        private Action m_onSelectedAction;

        public T RepresentedItem { get; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Image Thumbnail { get; set; }
        public Image DetailedImage { get; set; }
        public System.Windows.Input.ICommand SelectCommand { get; }

        public string SelectButtonText
        {
            get => m_selectButtonText;
            private set => Set(ref m_selectButtonText, value);
        }

        public bool IsSelected
        {
            get => m_isSelected;
            private set => Set(ref m_isSelected, value);
        }

        public bool IsDisabled
        {
            get => m_isDisabled;
            // The setter is public so the owning list can disable items when its selection limit
            // is reached.
            set => Set(ref m_isDisabled, value);
        }

        public SelectableItemViewModel(T representedItem, Action onSelectedAction)
        {
            // Any default value is rejected, not only null: for T of int, passing 0 throws
            // ArgumentNullException.
            if (EqualityComparer<T>.Default.Equals(representedItem, default(T)))
            {
                throw new ArgumentNullException(nameof(representedItem));
            }

            RepresentedItem = representedItem;
            m_onSelectedAction = onSelectedAction ?? throw new ArgumentNullException(nameof(onSelectedAction));
            SelectButtonText = Express.Properties.Resources.Select;
            SelectCommand = new RelayCommand(() =>
            {
                IsSelected = !IsSelected;
                SelectButtonText = IsSelected ? Express.Properties.Resources.Selected : Express.Properties.Resources.Select;
                // The callback runs after IsSelected changes, so an owner that counts selections
                // sees the new state.
                m_onSelectedAction.Invoke();
            });
        }
    }
}
