/*
 * Shows an app's settings form in an embedded Chromium browser and passes its save action to the
 * view model. The constructor clears the global cookies, hooks the browser's events and binds the
 * save button to Save. Save runs the page's handleFormSubmit() script and passes the result to
 * OnSave or OnBrowserFailure on the view model. When the first page load finishes,
 * OnLoadingStateChanged focuses the browser, sets the session cookie the view model stored, and
 * sets IsBrowserLoaded. The browser handlers are removed on unload, and the hosting window is
 * switched to software rendering on load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using CefSharp;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Sso;
using Dorleren.Omt.Service.Shared;
using NLog;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{
	public partial class AppSettingsView
	{
		/// <summary>
		/// Dependency property so XAML can bind to it; it becomes true once, after the first
		/// finished load, and is never reset here.
		/// </summary>
		public static readonly DependencyProperty IsBrowserLoadedProperty =
			DependencyProperty.Register("IsBrowserLoaded", 
			typeof (bool), typeof (AppSettingsView));

		public bool IsBrowserLoaded
		{
			get => (bool) GetValue(IsBrowserLoadedProperty);
			set => SetValue(IsBrowserLoadedProperty, value);
		}

		/// <summary>
		/// DataContext must be an AppSettingsViewModel; another type makes the cast throw, and a
		/// null DataContext fails when a member is used.
		/// </summary>
		private AppSettingsViewModel ViewModel => (AppSettingsViewModel) DataContext;

		public AppSettingsView()
		{
			// Both handlers remove themselves when they run, so each runs at most once per view
			// instance.
			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
			InitializeComponent();
			// Passing an empty URL and name to DeleteCookies removes every cookie in the global
			// store. A failure is only logged, so the view still opens.
			try
			{
				// need to clear cookies in case there's cookies from previous sessions 
				Cef.GetGlobalCookieManager().DeleteCookies(string.Empty, string.Empty);
			}
			catch (Exception ex)
			{
				Logger.Warn(ex, "Unable to delete cookies.");
			}
			ui_ChromiumWebBrowser.MenuHandler = new EmptyContextMenuHandler();
			ui_ChromiumWebBrowser.ConsoleMessage += UiChromiumWebBrowserOnConsoleMessage;
			ui_ChromiumWebBrowser.LoadError += UiChromiumWebBrowserOnLoadError;
			ui_ChromiumWebBrowser.LoadingStateChanged += OnLoadingStateChanged;
			// The cancellation token that AsyncCommand supplies is not used by Save.
			ui_AppSettingsView_Save.Command = new AsyncCommand(Save);
		}

		private void UiChromiumWebBrowserOnLoadError(object sender, LoadErrorEventArgs e)
		{
			Logger.Error($"AppSettings {e.ErrorCode} {e.ErrorText} {e.FailedUrl}");
		}

		private void UiChromiumWebBrowserOnConsoleMessage(object sender, ConsoleMessageEventArgs e)
		{
			Logger.Info($"AppSettings {e.Line} {e.Source} {e.Message}");
		}
		
		/// <summary>
		/// Only a successful script result reaches OnSave. A failed script, or a main frame that
		/// cannot run JavaScript yet, closes the dialog with the failed-to-load status through
		/// OnBrowserFailure.
		/// </summary>
		private async Task Save(CancellationToken cancellationToken)
		{

			if (ui_ChromiumWebBrowser.CanExecuteJavascriptInMainFrame)
			{
				var response = await ui_ChromiumWebBrowser.EvaluateScriptAsync("handleFormSubmit()");

				if (response.Success)
				{
					await ViewModel.OnSave(response);
					return;
				}
				
				Logger.Error("AppSettings Script handleFormSubmit() falure:\n" +
	                         "response.Success: {0} - and response.Result: {1}", response.Success, response.Result);
				ViewModel.OnBrowserFailure();
			}
			else
			{
				Logger.Error("AppSettings browser.CanExecuteJavascriptInMainFrame != true. Unable to execute script.");
				ViewModel.OnBrowserFailure();
			}
		}

		private void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
		{
			// The browser raises this event off the WPF thread, so the work is marshalled to the
			// dispatcher before it touches the dependency property or focus.
			Dispatcher.InvokeAsync(() =>
			{
				// Acts only when loading first finishes; later load events are skipped because
				// IsBrowserLoaded is already true.
				if (!IsBrowserLoaded && !e.IsLoading)
				{
					ui_ChromiumWebBrowser.WebBrowser.Focus();

					Logger.Info($"AppSettings Navigated {e.Browser.MainFrame.Url}");

					// JsessionCookie is filled by the view model's LoadAsync from the Set-Cookie
					// header. It stays null when that request failed.
					if (ViewModel.JsessionCookie != null)
					{
						// Set the cookie for this browser instance.
						ui_ChromiumWebBrowser.WebBrowser.GetCookieManager()
							.SetCookie(Overrides.ConnectIqStoreBaseUrl, ViewModel.JsessionCookie);
					}
					IsBrowserLoaded = true;
				}
			});
		}

		/// <summary>
		/// Detaches only the browser and Unloaded handlers; the save command stays bound.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Unloaded -= OnUnloaded;
			ui_ChromiumWebBrowser.LoadingStateChanged -= OnLoadingStateChanged;
			ui_ChromiumWebBrowser.ConsoleMessage -= UiChromiumWebBrowserOnConsoleMessage;
			ui_ChromiumWebBrowser.LoadError -= UiChromiumWebBrowserOnLoadError;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Loaded -= OnLoaded;

			// FromVisual returns no HwndSource when the view is not in a window. When it does
			// return one, the render mode change applies to the whole window.
			var source = PresentationSource.FromVisual(this) as HwndSource;
			if (source != null)
			{
				source.CompositionTarget.RenderMode = RenderMode.SoftwareOnly;
			}
		}

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
	}
}
