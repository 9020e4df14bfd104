/*
 * Hosts an embedded Chromium browser for the checkout page and reports completion to its view
 * model. The constructor points the browser at a blank page and subscribes to loading changes.
 * When the control loads, it sets its flow direction from the browser's language and tries to
 * delete all cookies. When the bound Url changes, a value containing the confirmation path calls
 * CheckoutSucceeded on the DataContext. Any other value navigates the browser only while it still
 * shows the blank page. IsBrowserLoaded becomes true after the first finished load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using Dorleren.Omt.Express.UI.Sso;
using NLog;

namespace Dorleren.Omt.Express.UI.WhiteLabelCheckout
{
    public partial class CheckOutView : UserControl
    {
        /// <summary>
        /// Set to true once, on the first completed page load; nothing in this class sets it back
        /// to false.
        /// </summary>
        public static readonly DependencyProperty IsBrowserLoadedProperty = DependencyProperty.Register(nameof(IsBrowserLoaded), typeof(bool), typeof(CheckOutView));

        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register(nameof(Url), typeof(string), typeof(CheckOutView), new PropertyMetadata(UrlPropertyChanged));

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string InitialUrl = "about:blank";

        public bool IsBrowserLoaded
        {
            get => (bool)GetValue(IsBrowserLoadedProperty);
            set => SetValue(IsBrowserLoadedProperty, value);
        }

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public CheckOutView()
        {
            // Both handlers detach themselves when they first run, so each runs at most once per
            // instance.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            InitializeComponent();

            ui_ChromiumWebBrowser.MenuHandler = new EmptyContextMenuHandler();
            // UrlPropertyChanged checks for this blank page before navigating, so the first real
            // Url replaces it and later Url values do not navigate.
            ui_ChromiumWebBrowser.Address = InitialUrl;
            ui_ChromiumWebBrowser.LoadingStateChanged += OnLoadingStateChanged;
        }

        private async void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Loaded -= OnLoaded;

            // A right-to-left browser language mirrors the whole control, not just the page
            // content.
            var cultureInfo = ui_ChromiumWebBrowser.Language.GetEquivalentCulture();
            var isRightToLeft = cultureInfo.TextInfo.IsRightToLeft;
            FlowDirection = isRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

            ui_ChromiumWebBrowser.Focus();

            // Clean up possible old sso cookies.
            try
            {
                // A failure here is only logged, so the view keeps working with whatever cookies
                // remain.
                await Cef.GetGlobalCookieManager().DeleteCookiesAsync(string.Empty, string.Empty);
            }
            catch (Exception exception)
            {
                Logger.Warn(exception, "Unable to delete cookies.");
            }
        }

        private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            // The event can arrive off the WPF UI thread, so Dispatcher.Invoke runs the
            // dependency-property and focus changes there.
            Dispatcher.Invoke((Action)(() =>
            {
                // Only the first completed load passes this check; later navigations leave
                // IsBrowserLoaded true and skip the focus and logging.
                if (!IsBrowserLoaded && !e.IsLoading)
                {
                    IsBrowserLoaded = true;
                    ui_ChromiumWebBrowser.WebBrowser.Focus();
                    Logger.Info("SSO Navigated " + e.Browser.MainFrame.Url);
                }
            }));
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Unloaded -= OnUnloaded;
            // After this, a view that is unloaded and loaded again no longer tracks loading state
            // and does not rerun OnLoaded.
            ui_ChromiumWebBrowser.LoadingStateChanged -= OnLoadingStateChanged;
        }

        private static void UrlPropertyChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs e)
        {
            var view = (CheckOutView)dobj;
            var url = e.NewValue as string;
            if (url is null)
            {
                return;
            }

            // A Url containing /checkout/confirmation/ ends the checkout instead of navigating.
            // DataContext must be a CheckOutViewModel here, otherwise the cast throws.
            if (url.Contains("/checkout/confirmation/"))
            {
                Application.Current.Dispatcher.Invoke(((CheckOutViewModel)view.DataContext).CheckoutSucceeded);
                return;
            }

            var browser = view.ui_ChromiumWebBrowser;
            // Address was set to the blank page in the constructor, so this assignment applies
            // only while Address is still null or that blank page.
            if (browser.Address is null || browser.Address == InitialUrl)
            {
                browser.Address = url;
            }
        }
    }
}
