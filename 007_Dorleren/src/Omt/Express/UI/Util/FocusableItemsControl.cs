using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    /// <summary>
    /// An items control that brings an item into view and gives it the keyboard focus when the
    /// item asks for it, as a settings field does when its value is found invalid.
    /// </summary>
    public class FocusableItemsControl : ItemsControl
    {
        private readonly Dictionary<IFocusableItem, EventHandler<EventArgs>> m_handlers = new Dictionary<IFocusableItem, EventHandler<EventArgs>>();

        /// <summary>An item that can ask to be focused.</summary>
        public interface IFocusableItem
        {
            event EventHandler<EventArgs> HasReceivedFocus;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (item is IFocusableItem focusable && element is FrameworkElement container)
            {
                EventHandler<EventArgs> handler = (s, e) => Dispatcher.InvokeAsync(() =>
                {
                    container.BringIntoView();
                    container.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First));
                });
                m_handlers[focusable] = handler;
                focusable.HasReceivedFocus += handler;
            }
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            if (item is IFocusableItem focusable && m_handlers.TryGetValue(focusable, out var handler))
            {
                focusable.HasReceivedFocus -= handler;
                m_handlers.Remove(focusable);
            }

            base.ClearContainerForItemOverride(element, item);
        }
    }
}
