/*
 * A ComboBox that adds a first entry standing for null ahead of the bound items. Its own
 * ItemsSource and SelectedItem properties hide the base ones. The items are wrapped, together with
 * a NullItem, in a CompositeCollection that is handed to the base ItemsSource. Selections are
 * translated both ways: choosing the null entry publishes null, and setting null selects the null
 * entry. NullItem shows NullItemText through ToString and through dynamic member lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dorleren.Omt.Express.UI.Controls
{
    internal sealed class NullableComboBox : ComboBox
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                name: nameof(ItemsSource),
                propertyType: typeof(IEnumerable),
                ownerType: typeof(NullableComboBox),
                typeMetadata: new PropertyMetadata(OnNullableItemsSourcePropertyChanged));

        public static readonly DependencyProperty NullItemTextProperty =
            DependencyProperty.Register(
                name: nameof(NullItemText),
                propertyType: typeof(string),
                ownerType: typeof(NullableComboBox));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                name: nameof(SelectedItem),
                propertyType: typeof(object),
                ownerType: typeof(NullableComboBox),
                typeMetadata: new FrameworkPropertyMetadata
                {
                    BindsTwoWayByDefault = true,
                    PropertyChangedCallback = OnNullableSelectedItemChanged
                });

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string NullItemText
        {
            get => (string)GetValue(NullItemTextProperty);
            set => SetValue(NullItemTextProperty, value);
        }

        public new object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // Choosing the null entry reports null here. When that null comes back through
            // OnNullableSelectedItemChanged, it maps to the entry already selected, so the two
            // handlers do not keep triggering each other.
            SelectedItem = base.SelectedItem is NullItem
                ? null
                : base.SelectedItem;

            base.OnSelectionChanged(e);
        }

        private static IEnumerable GetModifiedItemsSource(IEnumerable enumerable, NullItem nullItem)
        {
            return new CompositeCollection
            {
                nullItem,
                new CollectionContainer { Collection = enumerable }
            };
        }

        private static void OnNullableItemsSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;
            // A null source becomes an empty sequence, which leaves the null entry as the only
            // item.
            IEnumerable enumerable = (IEnumerable)e.NewValue ?? Enumerable.Empty<object>();

            // Casting sender to ComboBox makes these assignments reach the base ItemsSource and
            // SelectedIndex, not the hiding properties. Index 0 is the null entry, so every new
            // source resets the selection to null.
            comboBox.ItemsSource = GetModifiedItemsSource(enumerable, new NullItem((NullableComboBox)sender));
            comboBox.SelectedIndex = 0;
        }

        private static void OnNullableSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = (ComboBox)sender;

            // The null entry is found by its type in the current items; when no items source is
            // set, this yields null.
            var nullItem = comboBox.ItemsSource?.Cast<object>().FirstOrDefault(x => x is NullItem);

            comboBox.SelectedItem = e.NewValue ?? nullItem;
        }

        private sealed class NullItem : DynamicObject
        {
            private readonly NullableComboBox m_nullableComboBox;

            public NullItem(NullableComboBox nullableComboBox)
            {
                m_nullableComboBox = nullableComboBox;
            }

            public override string ToString()
            {
                return m_nullableComboBox.NullItemText;
            }

            /// <summary>
            /// Returning true for every name lets any DisplayMemberPath resolve against the null
            /// entry. The SelectedValuePath member comes out null, so SelectedValue is null while
            /// this entry is chosen.
            /// </summary>
            public override bool TryGetMember(GetMemberBinder getMemberBinder, out object result)
            {
                result = null;

                // Return the ToString() result when binding to any property other than
                // the property defined as the SelectedValuePath.
                if (getMemberBinder.Name != m_nullableComboBox.SelectedValuePath)
                {
                    result = m_nullableComboBox.NullItemText;
                }

                return true;
            }
        }
    }
}
