// Stand-in for CefSharp (the embedded Chromium browser, CefSharp and CefSharp.Wpf), which no registry here serves.
// Only the members that the program calls. It renders no page and runs no script: an address or HTML that is
// loaded finishes at once as an empty page, and scripts report failure. Cookies are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CefSharp
{
    public enum LogSeverity { Default, Verbose, Info, Warning, Error, Fatal, Disable = 99 }

    public class CefSettings
    {
        public LogSeverity LogSeverity { get; set; }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
    }

    public static class Cef
    {
        private static readonly ICookieManager GlobalCookieManager = new CookieManager();

        public static bool IsInitialized { get; private set; }

        public static bool Initialize(CefSettings settings) => IsInitialized = true;

        public static void Shutdown() => IsInitialized = false;

        public static ICookieManager GetGlobalCookieManager() => GlobalCookieManager;
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public DateTime? Expires { get; set; }
        public DateTime Creation { get; set; }
        public DateTime LastAccess { get; set; }
        public Enums.CookieSameSite SameSite { get; set; }
        public Enums.CookiePriority Priority { get; set; }
    }

    public interface ICookieManager
    {
        bool SetCookie(string url, Cookie cookie);
        bool DeleteCookies(string url, string name);
        Task<int> DeleteCookiesAsync(string url, string name);
    }

    /// <summary>Cookies kept in memory; an empty url or name matches every cookie.</summary>
    public class CookieManager : ICookieManager
    {
        private readonly List<Cookie> m_cookies = new List<Cookie>();

        public bool SetCookie(string url, Cookie cookie)
        {
            lock (m_cookies)
            {
                m_cookies.RemoveAll(c => c.Name == cookie.Name && c.Domain == cookie.Domain);
                m_cookies.Add(cookie);
            }
            return true;
        }

        public bool DeleteCookies(string url, string name)
        {
            DeleteCookiesAsync(url, name);
            return true;
        }

        public Task<int> DeleteCookiesAsync(string url, string name)
        {
            var host = string.IsNullOrEmpty(url) ? null : new Uri(url).Host;
            lock (m_cookies)
            {
                return Task.FromResult(m_cookies.RemoveAll(c =>
                    (host == null || c.Domain == host) && (string.IsNullOrEmpty(name) || c.Name == name)));
            }
        }
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public interface IFrame
    {
        string Url { get; }
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    /// <summary>Decides the context menu of a page; this stand-in browser shows none.</summary>
    public interface IContextMenuHandler
    {
        bool RunContextMenu(IWebBrowser browser);
    }

    public interface IWebBrowser
    {
        string Address { get; }
        bool CanExecuteJavascriptInMainFrame { get; }
        ICookieManager GetCookieManager();
        void LoadHtml(string html, string url);
        Task<JavascriptResponse> EvaluateScriptAsync(string script);
        bool Focus();
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool isLoading)
        {
            Browser = browser;
            IsLoading = isLoading;
        }

        public IBrowser Browser { get; }
        public bool IsLoading { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public string FailedUrl { get; set; }
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public int Line { get; set; }
        public string Source { get; set; }
        public string Message { get; set; }
    }
}

namespace CefSharp.Enums
{
    public enum CookieSameSite { Unspecified, NoRestriction, LaxMode, StrictMode }

    public enum CookiePriority { Low = -1, Medium = 0, High = 1 }
}

namespace CefSharp.Handler
{
    /// <summary>The default context menu handler: it leaves the menu to the browser (returns false).</summary>
    public class ContextMenuHandler : IContextMenuHandler
    {
        public virtual bool RunContextMenu(IWebBrowser browser) => false;
    }
}
