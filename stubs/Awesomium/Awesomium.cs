// Stand-in for Awesomium (the older embedded browser: Awesomium.Core and Awesomium.Windows.Controls), which no
// registry serves. Only the members that the program calls. It renders no page: a source that is set finishes
// loading at once as an empty frame; the session's cache and cookies are kept in memory.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Awesomium.Core
{
    public enum LogLevel { None, Normal, Verbose }

    public class WebConfig
    {
        public LogLevel LogLevel { get; set; }
    }

    public interface IWebView : IDisposable
    {
    }

    public static class WebCore
    {
        internal static readonly List<IWebView> LiveViews = new List<IWebView>();

        public static bool IsInitialized { get; private set; }

        public static IEnumerable<IWebView> Views => LiveViews;

        /// <summary>
        /// The config, including its LogLevel, is ignored in this stub, whereas Awesomium's
        /// WebCore.Initialize starts the web core with it.
        /// </summary>
        public static void Initialize(WebConfig config) => IsInitialized = true;
    }

    public class WebSession
    {
        public Dictionary<string, string> Cookies { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Empty body: nothing is cleared in this stub, unlike Awesomium, which clears the
        /// session's cache.
        /// </summary>
        public void ClearCache()
        {
        }

        public void ClearCookies() => Cookies.Clear();
    }

    public class WebViewEventArgs : EventArgs
    {
    }

    public class ContextMenuEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class ShowCreatedWebViewEventArgs : EventArgs
    {
        public ShowCreatedWebViewEventArgs(Uri targetUrl) => TargetURL = targetUrl;

        public bool Cancel { get; set; }
        public Uri TargetURL { get; }
    }

    public class FrameEventArgs : EventArgs
    {
        public FrameEventArgs(Uri url) => Url = url;

        public Uri Url { get; }
    }

    public class UrlEventArgs : EventArgs
    {
        public UrlEventArgs(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; }
    }

    public class LoadingFrameEventArgs : FrameEventArgs
    {
        public LoadingFrameEventArgs(Uri url) : base(url)
        {
        }
    }

    public class ResourceRequest
    {
        public Uri Url { get; set; }
        public string Method { get; set; } = "GET";
        public Dictionary<string, string> ExtraHeaders { get; } = new Dictionary<string, string>();
        public byte[] UploadBytes { get; private set; }

        public void AppendExtraHeader(string name, string value) => ExtraHeaders[name] = value;

        public void AppendUploadBytes(string bytes, uint numBytes) =>
            UploadBytes = System.Text.Encoding.UTF8.GetBytes(bytes.Substring(0, (int)numBytes));
    }

    public class ResourceResponse
    {
    }

    public class NavigationRequest
    {
        public Uri Url { get; set; }
    }

    public interface IResourceInterceptor
    {
        ResourceResponse OnRequest(ResourceRequest request);
        bool OnFilterNavigation(NavigationRequest request);
    }
}

namespace Awesomium.Windows.Controls
{
    using Awesomium.Core;

    public class WebControl : Control, IWebView
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            nameof(Source), typeof(Uri), typeof(WebControl),
            new PropertyMetadata(null, (d, e) => ((WebControl)d).Load((Uri)e.NewValue)));

        public WebControl()
        {
            WebCore.LiveViews.Add(this);
            Loaded += (s, e) => NativeViewInitialized?.Invoke(this, new WebViewEventArgs());
        }

        public event EventHandler<WebViewEventArgs> NativeViewInitialized;
        public event EventHandler<ContextMenuEventArgs> ShowContextMenu;
        public event EventHandler<LoadingFrameEventArgs> LoadingFrame;
        public event EventHandler<FrameEventArgs> LoadingFrameComplete;
        public event EventHandler<ShowCreatedWebViewEventArgs> ShowCreatedWebView;

        public bool IsLive => WebCore.LiveViews.Contains(this);

        public WebSession WebSession { get; } = new WebSession();

        public Uri Source
        {
            get => (Uri)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// This only drops the control from WebCore's list, so IsLive turns false; no native view
        /// is destroyed, unlike Awesomium.
        /// </summary>
        public void Dispose() => WebCore.LiveViews.Remove(this);

        private void Load(Uri url)
        {
            if (url == null)
            {
                return;
            }

            LoadingFrame?.Invoke(this, new LoadingFrameEventArgs(url));
            LoadingFrameComplete?.Invoke(this, new FrameEventArgs(url));
        }
    }
}
