// Stand-in for CefSharp.Wpf's ChromiumWebBrowser control (see CefSharp.cs): an empty control that takes an address
// or HTML, reports the load as finished at once, and runs no script.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IBrowser, IFrame
    {
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register(
            nameof(Address), typeof(string), typeof(ChromiumWebBrowser),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ChromiumWebBrowser)d).Load((string)e.NewValue)));

        public static readonly DependencyProperty WebBrowserProperty = DependencyProperty.Register(
            nameof(WebBrowser), typeof(IWebBrowser), typeof(ChromiumWebBrowser));

        /// <summary>
        /// Cookies kept for this control alone, apart from Cef.GetGlobalCookieManager(). In
        /// CefSharp, a browser on the global request context shares the global store.
        /// </summary>
        private readonly ICookieManager m_cookieManager = new CookieManager();

        public ChromiumWebBrowser()
        {
            WebBrowser = this;
        }

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public IWebBrowser WebBrowser
        {
            get => (IWebBrowser)GetValue(WebBrowserProperty);
            set => SetValue(WebBrowserProperty, value);
        }

        public IContextMenuHandler MenuHandler { get; set; }

        public bool CanExecuteJavascriptInMainFrame => false;

        public string Html { get; private set; }

        IFrame IBrowser.MainFrame => this;

        string IFrame.Url => Address;

        public ICookieManager GetCookieManager() => m_cookieManager;

        public void LoadHtml(string html, string url)
        {
            Html = html;
            Address = url;
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script) =>
            Task.FromResult(new JavascriptResponse { Success = false, Message = "No script engine." });

        bool IWebBrowser.Focus() => Focus();

        private void Load(string address)
        {
            if (address == null)
            {
                return;
            }

            // Both states fire at once on the caller's thread. CefSharp reports them later, from
            // its own threads.
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, true));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(this, false));
        }
    }
}
