/*
 * Drives the app settings dialog. The constructor starts LoadAsync, which loads the app image,
 * reads the current settings file from the device if one exists, and deserializes its first
 * dictionary. It posts those values to the settings service to get the form HTML, keeps the
 * session cookie from the Set-Cookie header, and loads the HTML into Browser. OnSave sends the
 * form's script result to the service and writes the returned bytes back to the device's settings
 * file. Load and save failures close the dialog or show an error modal. A device-connection
 * subscription held until Dispose closes the dialog when the device is detached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CefSharp;
using Dorleren.Connect.IQ.Serialization;
using Dorleren.Omt.Device.DataTypes;
using Dorleren.Omt.Device.IO;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.Adapters;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.ConnectIq;
using Dorleren.Omt.Service.Device;
using Dorleren.Omt.Service.Operation;
using Dorleren.Omt.Service.Operation.FileTransfer;
using Dorleren.Omt.Service.Shared;
using Dorleren.Omt.Service.Subscription;
using Dorleren.Omt.Service.Update;
using GalaSoft.MvvmLight.Command;
using Networking.ConnectIqStore;
using NLog;

namespace Dorleren.Omt.Express.UI.Store.ConnectIq.Settings
{

	public class AppSettingsViewModel : DialogViewModelBase<SettingsModalStatus>, IDisposable
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		
		private readonly IClientDevice m_device;
		private readonly IDeviceService m_deviceService;
		private readonly HttpClient m_httpClient;
		private readonly HttpMessageHandler m_httpHandler;
		private readonly ClientIqItem m_appItem;
		private readonly IqStoreApp m_storeApp;
		private readonly ImageManager m_imageManager;
		private readonly IOperationService m_operationService;
		private readonly IAppSettingsService m_appSettingsService;
		private readonly ISubService m_subService;
		private readonly IDeviceIO m_deviceIo;
		private readonly INavigationService m_navService;

		private string m_persistentAppSettingsHtml;
		private string m_header;
		private Image m_appImage;
		private bool m_isProcessing;

		private string m_locale;

		private IWebBrowser m_browser;

		private Cookie m_jsessionCookie;

        public Image AppImage
		{
			get => m_appImage;
			set => Set(ref m_appImage, value);
		}

		public string Header
		{
			get => m_header;
			set => Set(ref m_header, value);
		}

		public bool IsProcessing
		{
			get => m_isProcessing;
			set => Set(ref m_isProcessing, value);
		}

    public string PersistentAppSettingsHtml
    {
      get => m_persistentAppSettingsHtml;
      set => Set(ref m_persistentAppSettingsHtml, value);
    }

		/// <summary>
		/// Must be assigned before LoadAsync reaches LoadHtml. If it is still null, that call
		/// throws and the catch there closes the dialog.
		/// </summary>
		public IWebBrowser Browser
		{
			get => m_browser;
			set => Set(ref m_browser, value);
		}

		public Cookie JsessionCookie
		{
			get => m_jsessionCookie;
			set => Set(ref m_jsessionCookie, value);
		}

		public bool CanClose => true;

		#region Commands

		public GalaSoft.MvvmLight.Command.RelayCommand CancelCommand { get; }

		#endregion

		#region Adapters

		/// <summary>
		/// Wraps the LoadAsync task started in the constructor. Code before its first await runs
		/// during construction.
		/// </summary>
		public TaskAdapter LoadingTask { get; }


		#endregion

		public event EventHandler<RequestCloseEventArgs> RequestClose
		{
			add { }
			remove { }
		}

		public event EventHandler RequestReload
		{
			add { }
			remove { }
		}

		public AppSettingsViewModel(ClientIqItem appItem,
			IActiveItem activeItem, HttpClient httpClient, HttpMessageHandler httpHandler,
			ImageManager imageManager, IOperationService opService, IDeviceIO deviceIO,
			IAppSettingsService appSettingsService, IDeviceService deviceService,
			ISubService subService, INavigationService navigationService)
		{
			if (activeItem == null) throw new ArgumentNullException("activeItem");

			m_device = activeItem.Device ?? throw new ArgumentException("Device");
			m_deviceService = deviceService ?? throw new ArgumentException("deviceService");
			m_httpHandler = httpHandler ?? throw new ArgumentNullException("httpHandler");
			m_appItem = appItem ?? throw new ArgumentNullException("appItem");
			// Only items whose IqApp is an IqStoreApp are accepted; the store app supplies the
			// version and the settings file path.
			m_storeApp = appItem.IqApp as IqStoreApp ?? throw new ArgumentException("appItem type doesn't support settings");
			m_operationService = opService ?? throw new ArgumentNullException("opService");
			m_appSettingsService = appSettingsService ?? throw new ArgumentNullException("appSettingsService");
			m_httpClient = httpClient ?? throw new ArgumentNullException("httpClient");
			m_imageManager = imageManager ?? throw new ArgumentNullException("imageManager");
			m_subService = subService ?? throw new ArgumentNullException("subService");
			m_deviceIo = deviceIO ?? throw new ArgumentNullException("deviceIO");

			// Paired with the Unsubscribe in Dispose; without Dispose the service keeps a handler
			// on this instance.
			m_subService.Subscribe<DeviceConnectionChangedMessage>(OnDeviceConnectionChangedMessage);
      m_navService = navigationService;

			m_persistentAppSettingsHtml = string.Empty;
			// The culture name, e.g. "en-US", is captured once and sent with both the load and
			// save requests.
			m_locale = CultureInfo.CurrentCulture.Name;

			// Commands

			CancelCommand = new GalaSoft.MvvmLight.Command.RelayCommand(CancelDialog);

			// Adapters

			LoadingTask = new TaskAdapter(LoadAsync());
		}

    	public void OnClose()
		{
		}

		public void Dispose()
		{
			m_subService.Unsubscribe<DeviceConnectionChangedMessage>(OnDeviceConnectionChangedMessage);
		}

		/// <summary>
		/// Called by the view when the page script cannot run or fails.
		/// </summary>
		public void OnBrowserFailure()
		{
			Result = SettingsModalStatus.ErrorFailedToLoad;
			CloseDialog();
		}

		/// <summary>
		/// IsProcessing is reset only on failure, so the user can retry after the error modal. On
		/// success it stays set while the dialog closes. A null script result is turned into an
		/// exception so it takes the same save-error path.
		/// </summary>
		public async Task OnSave(JavascriptResponse jsResponse)
		{
			try
			{
				IsProcessing = true;

				if (jsResponse.Result == null)
				{
					// At this point server gave us no response. Most likely the response was rejected by server because the
					// data from Omt was invalid. In this case we will just show the user an error dialog.
					throw new ArgumentNullException("Result",
						"javascriptResponse result from server was null. Null is returned when the data entered is invalid");
				}

				// The script result is sent as a string, together with locale, app id, app version
				// and firmware part number. The service answers with the raw bytes of the settings
				// file to write.
				var response = await m_appSettingsService.GetSavedAppSettings(m_locale, m_appItem.AppId,
					m_storeApp.Version,
					m_device.Device.FirmwarePartNumber, jsResponse.Result.ToString());

				// The write is awaited before SuccessSaving is set, so success is only reported
				// after the device write operation completes.
				await WriteSettingsFileAsync(response.RawBytes);

				Result = SettingsModalStatus.SuccessSaving;
				CloseDialog();
			}
			catch (Exception exception)
			{
				Logger.Warn(exception, "Failed to save settings for app.");
				Result = SettingsModalStatus.ErrorFailedSaving;
	
				var msgVm = MessageViewModel.CreateSingleOptionMessage(Resources.AppSettingsSaveErrorTitle,
					Resources.AppSettingsSaveErrorBody,
					Resources.OkButton);

				m_navService.ShowModal(msgVm, true);
				IsProcessing = false;
			}
		}

		private async Task LoadAsync()
		{
			// These steps sit outside the try blocks below, so an image failure ends LoadAsync
			// without the close-and-modal handling.
			AppImage = await m_imageManager.GetImage(m_appItem.ImageUri);
			Header = m_appItem.IqItem.DisplayName;

			byte[] app_settings_data = null;

			
			Dictionary<object, object> valuesObject;
			try
			{
				// A null return means there is no settings file; it is not an error, and an empty
				// dictionary is used instead.
				app_settings_data = await ReadSettingsFileAsync();
			}

			catch (Exception e)
			{
				Logger.Warn(e, $"Failed to read settings file for app {m_appItem.AppId}.");
				CloseDialog();
				ShowFailedToLoadModal();
				return;
			}

			valuesObject = new Dictionary<object, object>();
			try
			{
				if (app_settings_data != null)
				{
					valuesObject = DeserializeSettingsValues(app_settings_data);
				}
			}

			catch (Exception e)
			{
				Logger.Warn(e, $"Failed to deserialize settings file for app {m_appItem.AppId}.");
				CloseDialog();
				ShowFailedToLoadModal();
				return;
			}

            try
			{
				// Retrieve the persistent HTML for this app.

				var response = await m_appSettingsService.GetPersistedAppSettingsHtml(m_locale,
					m_appItem.AppId, m_storeApp.Version, ((IDeviceInfo)m_device.Device).FirmwarePartNumber, valuesObject);

				// Services will inject a Set-Cookie header. We must store the cookie
				// so our browser control can have it as well.

				PersistentAppSettingsHtml = response.Content;

				// First throws when no header name contains "Set-Cookie"; the catch below handles
				// that. Example: "JSESSIONID=abc; Path=/" is cut at ';' to "JSESSIONID=abc".
				var setCookieString = response.Headers.First(x => x.Name.Contains("Set-Cookie")).Value.ToString()
					.Split(';').First();

				// Name is the text before the first '=' and value the text after the last one. For
				// "JSESSIONID=abc" that gives JSESSIONID and abc; for "a=b=c" the value would be
				// c.
				var jsessionname = setCookieString.Split('=').First();
				var jessionvalue = setCookieString.Split('=').Last();
				// The host comes from the same base URL that LoadHtml uses, so the cookie applies
				// to the loaded page.
				var domain = new Uri(Overrides.ConnectIqStoreBaseUrl).Host;

				// Storing the cookie locally and setting it on the browser when LoadingStateChanged() fires
				JsessionCookie = new Cookie
				{
					Name = jsessionname,
					Value = jessionvalue,
					Domain = domain,
					Path = "/",
					Secure = false,
					HttpOnly = true,
					Expires = null,
					Creation = default(DateTime),
					LastAccess = default(DateTime),
					SameSite = CefSharp.Enums.CookieSameSite.Unspecified,
					Priority = CefSharp.Enums.CookiePriority.Medium
				};
				// Give the chromium web browser the HTML to render.
				Browser.LoadHtml(PersistentAppSettingsHtml, Overrides.ConnectIqStoreBaseUrl);
			}
			catch (Exception e)
			{
				Logger.Warn($"Failed to retrieve persistent app settings from GetPersistedAppSettingsHtml(): {e}");
				CloseDialog();
				ShowFailedToLoadModal();
			}
		}

		private void ShowFailedToLoadModal()
		{
			var msgVm = MessageViewModel.CreateSingleOptionMessage(Resources.AppSettingsLoadErrorTitle,
				Resources.AppSettingsLoadErrorBody,
				Resources.OkButton);

			m_navService.ShowModal(msgVm, true);
		}

		/// <summary>
		/// Returns null when the path is blank or the file is not on the device; otherwise it
		/// starts a read operation and awaits its result by token.
		/// </summary>
		private async Task<byte[]> ReadSettingsFileAsync()
		{
			var readFileRequest = new ReadFileRequest
			{
				Device = m_device.Device,
				SourcePath = m_storeApp.GetSettingsFilePath(m_device.Device)
			};

			// Verify if settings file exists
			if (!string.IsNullOrWhiteSpace(readFileRequest.SourcePath) &&
			    m_deviceIo.FileExistsInternal(m_device.Device.MountPoint, readFileRequest.SourcePath))
			{
				var startResponse = m_operationService.StartFileRead(readFileRequest);
				var response = await m_operationService.GetFileReadResponseAsync(
					new OperationRequest() {Token = startResponse.Token});

				return response?.Data;
			}

			return null;
		}

		/// <summary>
		/// Only the first IDictionary among the deserialized values is copied; a null result or no
		/// dictionary gives an empty dictionary.
		/// </summary>
		private Dictionary<object, object> DeserializeSettingsValues(byte[] bytes)
		{
			var valuesObject = new Dictionary<object, object>();
			var deserializedValues = Deserializer.Deserialize(bytes);

			if (deserializedValues != null)
			{
				var dict = deserializedValues.OfType<IDictionary>().FirstOrDefault();
				if (dict != null)
				{
					foreach (var key in dict.Keys)
					{
						valuesObject.Add(key, dict[key]);
					}
				}
			}

			return valuesObject;
		}

		/// <summary>
		/// A blank path throws, which OnSave catches. The bytes go to one destination in internal
		/// storage, and the method waits for the write operation to complete by its token.
		/// </summary>
		private async Task WriteSettingsFileAsync(byte[] bytes)
		{
			var destPath = m_storeApp.GetSettingsFilePath(m_device.Device);

			if (string.IsNullOrWhiteSpace(destPath))
            {
                throw new InvalidOperationException("Could not determine settings file path.");
            }

			var dataDestination = DataDestination.CreateFromByteArray(bytes,
				destPath,
				StorageLocation.Internal);

			var writeFilesRequest = new WriteFilesRequest()
			{
				Device = m_device.Device,
				DataDestinations = new List<DataDestination> {dataDestination}
			};

			var response = m_operationService.StartFileWrite(writeFilesRequest);

			await m_operationService.WhenCompleteAsync(new OperationsRequest(response.Token));
		}

		private void OnDeviceConnectionChangedMessage(DeviceConnectionChangedMessage message)
		{
			// Closes the dialog only if this dialog's device, matched by unit ID, is among the
			// detached devices.
			if (message.Detached.FirstOrDefault(x => x.UnitID == m_device.UnitId) != null)
			{
				CloseDialog();
			}
		}
	}
}
