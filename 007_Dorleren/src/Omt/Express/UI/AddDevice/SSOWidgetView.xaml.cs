/*
 * Hosts an embedded Awesomium browser that shows the sign-on page whose address comes from the
 * SSOWidgetViewModel's SSOUrl. On load it switches WPF to software rendering, then through the
 * dispatcher stores the URL and calls RefreshWidget, which clears the session cache and cookies
 * before navigating. Frame loading events set the view model's IsLoading flag through
 * DisplaySpinner. Windows the page asks to open are cancelled and passed to the system browser
 * instead. A "RefreshSSOWidgetToken" message or the back button reloads the page, and unloading
 * removes the handlers, restores default rendering and disposes every WebCore view.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Awesomium.Core;
using Awesomium.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using UserControl = System.Windows.Controls.UserControl;

namespace Dorleren.Omt.Express.UI.AddDevice
{
  /// <summary>
  /// Interaction logic for SSOWidgetView.xaml
  /// </summary>
  public partial class SSOWidgetView : UserControl
  {
    private readonly Logger m_logger = LogManager.GetCurrentClassLogger();

    private Uri m_ssoUri;
    /// <summary>
    /// Starts true so the spinner stays up until a frame with an http or https URL finishes
    /// loading, and nothing sets it back to true.
    /// </summary>
    private bool m_isCheckingProxy = true;

    public SSOWidgetView()
    {
      // WebCore is process-wide, so only the first view initializes it (with logging off), and
      // later views reuse it.
      if (!WebCore.IsInitialized)
      {
        WebCore.Initialize(new WebConfig
        {
          LogLevel = Awesomium.Core.LogLevel.None
        });
      }
      InitializeComponent();

      ui_SSOWidgetView_Browser.NativeViewInitialized += ui_theBrowser_NativeViewInitialized;
      ui_SSOWidgetView_Browser.ShowContextMenu += ui_theBrowser_ShowContextMenu;
      ui_SSOWidgetView_Browser.LoadingFrame += ui_LoadingFrame;
      ui_SSOWidgetView_Browser.LoadingFrameComplete += ui_LoadingFrameComplete;
      // The message text is ignored. BeginInvoke queues the refresh on this control's dispatcher
      // instead of running it inside the send call.
      Messenger.Default.Register<string>(this, "RefreshSSOWidgetToken",
          (message) => this.Dispatcher.BeginInvoke(new Action(RefreshWidget)));
    }

    private void ui_theBrowser_ShowContextMenu(object sender, ContextMenuEventArgs e)
    {
      // Marking the event handled suppresses the browser's own context menu.
      e.Handled = true;
    }

    private void ui_theBrowser_NativeViewInitialized(object sender, WebViewEventArgs e)
    {
      if (!ui_SSOWidgetView_Browser.IsLive)
      {
        return;
      }

      // Popup handling is wired only once the native view exists and the control is live.
      ui_SSOWidgetView_Browser.ShowCreatedWebView += ui_theBrowser_ShowCreatedWebView;
    }

    private void ui_theBrowser_ShowCreatedWebView(object sender, ShowCreatedWebViewEventArgs e)
    {
      // Cancelling stops Awesomium from creating a child view. Only absolute http or https targets
      // go on to the system browser, so a mailto: link, for example, is logged and dropped.
      e.Cancel = true;
      var targetUri = e.TargetURL;
      if (targetUri == null || !targetUri.IsAbsoluteUri ||
          !(targetUri.Scheme == Uri.UriSchemeHttp || targetUri.Scheme == Uri.UriSchemeHttps))
      {
        m_logger.Warn("Not opening url with unsupported scheme: {0}", targetUri);
        return;
      }

      var urlAsString = targetUri.AbsoluteUri;

      try
      {
        // A URL passed to Process.Start opens in the default handler. If that throws, Internet
        // Explorer is tried explicitly, and a second failure is only logged.
        Process.Start(urlAsString);
      }
      catch (Exception ex)
      {
        m_logger.Error("Error opening url: {0}", urlAsString);
        m_logger.Error(ex);
        
        try
        {
          Process.Start("iexplore.exe", urlAsString);
        }
        catch (Exception exception)
        {
          m_logger.Error("Error opening url using Internet Explorer");
          m_logger.Error(exception);
        }
      }
    }

    private void SSOWidgetView_OnUnloaded(object sender, RoutedEventArgs e)
    {
      // Undoes the SoftwareOnly mode set in OnLoaded. ProcessRenderMode applies to the whole
      // process, not just this control.
      RenderOptions.ProcessRenderMode = RenderMode.Default;

      Messenger.Default.Unregister(this);

      ui_SSOWidgetView_Browser.NativeViewInitialized -= ui_theBrowser_NativeViewInitialized;
      ui_SSOWidgetView_Browser.ShowContextMenu -= ui_theBrowser_ShowContextMenu;
      ui_SSOWidgetView_Browser.LoadingFrame -= ui_LoadingFrame;
      ui_SSOWidgetView_Browser.LoadingFrameComplete -= ui_LoadingFrameComplete;

      try
      {
        // Disposes every view WebCore knows of, not only this control's. ToList takes a snapshot
        // so the disposal loop does not walk the live collection.
        foreach (var view in WebCore.Views.ToList())
        {
          view.Dispose();
        }
      }
      catch (Exception exception)
      {
        m_logger.Error("Failed to dispose of webview");
        m_logger.Error(exception);
      }
    }

    private void SSOWidgetView_OnLoaded(object sender, RoutedEventArgs e)
    {
      //Magic for Awesomium. The 3D hardware acceleration takes a look way longer when a WebControl is displayed for the first time.
      if (!(DataContext is SSOWidgetViewModel))
      {
        return;
      }

      // Reset to Default in SSOWidgetView_OnUnloaded.
      RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

      // Deferred so that focus and navigation run after the Loaded handler returns. new Uri throws
      // UriFormatException if SSOUrl is not an absolute URI.
      Dispatcher.BeginInvoke(new Action(() =>
      {
        ui_SSOWidgetView_Browser.Focus();
        m_ssoUri = new Uri(((SSOWidgetViewModel)DataContext).SSOUrl);
        RefreshWidget();
      }));
    }

    private void RefreshWidget()
    {
      // These spinner calls only bracket setting Source. Load progress is reported through
      // ui_LoadingFrame and ui_LoadingFrameComplete, which call DisplaySpinner again.
      DisplaySpinner(true);

      // Clearing the cache and cookies first makes each refresh start a fresh sign-on session
      // instead of reusing an earlier login.
      ui_SSOWidgetView_Browser.WebSession.ClearCache();
      ui_SSOWidgetView_Browser.WebSession.ClearCookies();
      ui_SSOWidgetView_Browser.Source = m_ssoUri;

      DisplaySpinner(false);
      ui_SSOWidgetView_Browser.Focus();
    }

    private void DisplaySpinner(bool isLoading)
    {
      // The spinner stays on while the view model is registering, a frame is loading, or no
      // http/https frame has completed yet. For example, a completed about:blank frame leaves
      // m_isCheckingProxy true, so IsLoading stays true.
      if (((SSOWidgetViewModel)DataContext).IsRegistering || isLoading || m_isCheckingProxy)
      {
        ((SSOWidgetViewModel)DataContext).IsLoading = true;
      }
      else
      {
        ((SSOWidgetViewModel)DataContext).IsLoading = false;
        // Focus returns to the browser only when the spinner is hidden.
        ui_SSOWidgetView_Browser.Focus();
      }
    }

    private void ui_LoadingFrame(object sender, LoadingFrameEventArgs e)
    {
      m_logger.Info("Loading frame and showing spinner. URL: {0}", e.Url);
      DisplaySpinner(isLoading: true);
    }

    private void ui_LoadingFrameComplete(object sender, FrameEventArgs e)
    {
      m_logger.Info("Loading frame complete. URL: {0}", e.Url);
      // Uri.Scheme is always lowercase, so these exact comparisons match every http and https URL.
      if (e.Url.Scheme.Equals("http") || e.Url.Scheme.Equals("https"))
      {
        // This is a one-way switch, so later frames with other schemes do not bring the spinner
        // back.
        m_isCheckingProxy = false;
      }

      m_logger.Debug("Done loading frame. Hiding spinner. URL: {0}", e.Url);
      DisplaySpinner(isLoading: false);
    }

    private void OnBackButtonClick(object sender, RoutedEventArgs e)
    {
      // Reloads the original SSO address with a cleared session rather than going back in the
      // browser's history.
      RefreshWidget();
    }
  }
}
