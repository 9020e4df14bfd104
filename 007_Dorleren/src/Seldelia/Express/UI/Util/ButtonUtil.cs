/*
 * Adds an attached NavigateUri property that turns a button into a link. Setting the property
 * hooks the button's Click event to open the stored string. The Loaded and Unloaded handlers
 * detach Click while the button is out of the visual tree and reattach it when the button returns.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Util
{
    public static class ButtonUtil
    {
        public static string GetNavigateUri(DependencyObject obj)
        {
            return (string)obj.GetValue(NavigateUriProperty);
        }

        public static void SetNavigateUri(DependencyObject obj, string value)
        {
            obj.SetValue(NavigateUriProperty, value);
        }

        public static readonly DependencyProperty NavigateUriProperty =
            DependencyProperty.RegisterAttached(@"NavigateUri", typeof(string), typeof(ButtonUtil), new UIPropertyMetadata(null, OnNavigateUriChanged));

        /// <summary>
        /// The property is read at click time, so a changed value takes effect without rehooking
        /// the button.
        /// </summary>
        private static void ButtonOnClick(object sender, RoutedEventArgs routedEventArgs)
        {
            var url = (string)((Button)sender).GetValue(NavigateUriProperty);
            new LinkProcess().TryStart(url, null);
        }

        private static void ButtonOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var button = (Button)sender;
            button.Unloaded -= ButtonOnUnloaded;
            button.Click -= ButtonOnClick;
            button.Loaded -= ButtonOnLoaded;
            button.Loaded += ButtonOnLoaded;
        }

        /// <summary>
        /// Each handler is removed before it is added, so repeated loads never stack duplicate
        /// subscriptions.
        /// </summary>
        private static void ButtonOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var button = (Button)sender;
            button.Loaded -= ButtonOnLoaded;
            button.Unloaded -= ButtonOnUnloaded;
            button.Unloaded += ButtonOnUnloaded;
            button.Click -= ButtonOnClick;
            button.Click += ButtonOnClick;
        }

        private static void OnNavigateUriChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // The sender is cast to Button, so setting this property on any other element throws
            // InvalidCastException.
            var button = (Button)sender;
            button.Unloaded += ButtonOnUnloaded;
            button.Click += ButtonOnClick;
        }
    }
}
