/*
 * Picks a data template for each update-complete item. Numbered items get the numbered template,
 * items with a Uri get the link template, and the remaining items get the text template; objects
 * of any other type are passed to the base selector. For numbered items it also keeps a running
 * counter in an attached property on the container's visual parent. It increments that counter and
 * copies the new value onto the container, so each container carries its own position. The numbers
 * therefore follow the order in which templates are selected.
 */
using Dorleren.Omt.Express.UI.Navigation;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dorleren.Omt.Express.UI.Updates
{
    public class GenericUpdateCompleteViewItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate LinkItemTemplate { get; set; }

        public DataTemplate NumberedItemTemplate { get; set;}

        public DataTemplate TextItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(Object item, DependencyObject container)
        {
            var updateItem = item as GenericUpdateCompleteViewModel.UpdateCompleteItem;

            if (updateItem == null)
            {
                return base.SelectTemplate(item, container);
            }
            else if (updateItem.IsNumbered)
            {
                // The count lives on the parent, so successive numbered items under one parent see
                // rising values. E.g. with a fresh parent at 0, the first numbered item gets 1 and
                // the second gets 2, while text and link items do not advance it.
                var parent = VisualTreeHelper.GetParent(container);
                var index = AttachedProperties.GeNumberedItemPosition(parent);
                ++index;
                AttachedProperties.SetNumberedItemPosition(parent, index);
                AttachedProperties.SetNumberedItemPosition(container, index);

                return this.NumberedItemTemplate;
            }
            else if (updateItem.Uri != null)
            {
                // Reached only for items that are not numbered, so a numbered item that also has a
                // Uri still uses the numbered template.
                return this.LinkItemTemplate;
            }
            else
            {
                return this.TextItemTemplate;
            }
        }

        /// <summary>
        /// Holds the attached position property. It is registered as int with no metadata, so an
        /// element where it was never set reads as 0.
        /// </summary>
        public class AttachedProperties : DependencyObject
        {
            /// <summary>
            /// The dependency property recording the position of an NumberedItem within its parent panel.
            /// </summary>
            public static readonly DependencyProperty NumberedItemPositionProperty =
                DependencyProperty.RegisterAttached("NumberedItemPosition", typeof(int),
                typeof(AttachedProperties));

            /// <summary>
            /// <see cref="NumberedItemPositionProperty"/>
            /// </summary>
            public static int GeNumberedItemPosition(DependencyObject obj)
            {
                return (int)obj.GetValue(NumberedItemPositionProperty);
            }

            /// <summary>
            /// <see cref="NumberedItemPositionProperty"/>
            /// </summary>
            public static void SetNumberedItemPosition(DependencyObject obj, int value)
            {
                obj.SetValue(NumberedItemPositionProperty, value);
            }
        }
    }
}
