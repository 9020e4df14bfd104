/*
 * Hosts the SSO web page in an embedded Chromium browser and reports when the first page has
 * finished loading. The constructor clears browser cookies, turns off the context menu, hooks
 * logging for console messages and load errors, and mirrors the browser's margin for right-to-left
 * cultures. When loading first stops, IsBrowserLoaded is raised on the UI thread and the browser
 * takes focus. Unloaded removes the browser handlers, and Loaded switches the hosting window to
 * software rendering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using NLog;

namespace Dorleren.Omt.Express.UI.Sso
{
    using System.Globalization;
    using Controls;

    public partial class SsoWidgetView : UserControl
    {
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Registered as a dependency property so XAML can bind to it, for example to hide a
        /// loading indicator once the page is up.
        /// </summary>
        public static readonly DependencyProperty IsBrowserLoadedProperty = DependencyProperty.Register(
            "IsBrowserLoaded",
            typeof (bool),
            typeof (SsoWidgetView));

        public bool IsBrowserLoaded
        {
            get
            {
                return (bool)GetValue(IsBrowserLoadedProperty);
            }
            set
            {
                SetValue(IsBrowserLoadedProperty, value);
            }
        }

        public SsoWidgetView()
        {
            // Both handlers are attached before InitializeComponent and each removes itself the
            // first time it runs, so each runs at most once per instance.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            InitializeComponent();

            try
            {
                // Clears cookies in CEF's shared cookie manager so that each new widget starts
                // without an earlier sign-in session. A failure is only logged, and construction
                // still completes.
                Cef.GetGlobalCookieManager().DeleteCookies(string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Unable to delete cookies.");
            }

            ui_ChromiumWebBrowser.MenuHandler = new EmptyContextMenuHandler();
            ui_ChromiumWebBrowser.ConsoleMessage += UiChromiumWebBrowserOnConsoleMessage;
            ui_ChromiumWebBrowser.LoadError += UiChromiumWebBrowserOnLoadError;
            // Places a 33-unit gap on the left for left-to-right cultures and on the right for
            // right-to-left cultures.
            ui_ChromiumWebBrowser.Margin = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == false 
                ? new Thickness(33, 0, 0, 0) 
                : new Thickness(0, 0, 33, 0);
            ui_ChromiumWebBrowser.LoadingStateChanged += OnLoadingStateChanged;
        }

        private void UiChromiumWebBrowserOnLoadError(
            object sender,
            LoadErrorEventArgs e)
        {
            Logger.Error($"SSO {e.ErrorCode} {e.ErrorText} {e.FailedUrl}");
        }

        private void UiChromiumWebBrowserOnConsoleMessage(
            object sender,
            ConsoleMessageEventArgs e)
        {
            Logger.Info($"SSO {e.Line} {e.Source} {e.Message}");
        }

        private void OnLoadingStateChanged(
            object sender,
            LoadingStateChangedEventArgs e)
        {
            // The loading event is raised off the UI thread, so the dependency property and Focus
            // call are moved onto the dispatcher.
            Dispatcher.InvokeAsync(() =>
            {
                // Acts only on the first time loading finishes; later navigations inside the
                // widget do not refocus the browser or log again.
                if (!IsBrowserLoaded && e.IsLoading == false)
                {
                    IsBrowserLoaded = true;
                    ui_ChromiumWebBrowser.WebBrowser.Focus();
                    Logger.Info("SSO Navigated " + e.Browser.MainFrame.Url);
                }
            });
        }

        private void OnUnloaded(
            object sender,
            RoutedEventArgs routedEventArgs)
        {
            // Removes the browser handlers added in the constructor; the MenuHandler assignment
            // stays in place.
            Unloaded -= OnUnloaded;

            ui_ChromiumWebBrowser.LoadingStateChanged -= OnLoadingStateChanged;
            ui_ChromiumWebBrowser.ConsoleMessage -= UiChromiumWebBrowserOnConsoleMessage;
            ui_ChromiumWebBrowser.LoadError -= UiChromiumWebBrowserOnLoadError;
        }

        private void OnLoaded(
            object sender,
            RoutedEventArgs e)
        {
            Loaded -= OnLoaded;

            if (PresentationSource.FromVisual(this) is HwndSource hwndSource)
            {
                // Switches rendering of the whole window hosting this control to software, not
                // just this control.
                hwndSource.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
            }
        }
    }
}
