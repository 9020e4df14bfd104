/*
 * Builds the content of the marine help tab: a fixed list of hyperlinks that currently holds one
 * FAQ entry pointing at the support site, plus the tab's title and its normal, highlight and
 * selected icon paths. OpenManualCommand receives the chosen hyperlink from the view and hands its
 * absolute URI to the injected link process. Selecting the tab does nothing extra, and
 * SelectionRequested is declared but never raised here.
 */
using System;
using System.Collections.Generic;
using Dorleren.Omt.Express.Properties;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Util;
using Dorleren.Omt.Service.Utility;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;

namespace Dorleren.Omt.Express.UI.DeviceDashboard.MarineManagement
{
	/// <summary>
	/// The view model for the marine manuals tab
	/// </summary>
	public class MarineManualsTabViewModel : ViewModelBase, IManagementTab
	{
		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
		private const string SearchSupportUrl = "https://support.dorleren.com/";
		/// <summary>
		/// Interpolating a verbatim literal simply concatenates it onto the base, giving a plain
		/// pack URI string.
		/// </summary>
		private static readonly string TabIconPath = $"pack://application:,,,/Resources/Graphics/{@"Express_Tab_Icon_Book_Black.png"}";
		private static readonly string TabHighlightIconPath = $"pack://application:,,,/Resources/Graphics/{@"Express_Tab_Icon_Book_Highlight.png"}";
		private static readonly string TabSelectedIconPath = $"pack://application:,,,/Resources/Graphics/{@"Express_Tab_Icon_Book_Normal.png"}";
		private readonly ILinkProcess m_linkProcess;

		/// <inheritdoc />
		public event Action<IManagementTab> SelectionRequested;

		/// <inheritdoc />
		public string Title => Resources.MenuItemHelp;

		/// <inheritdoc />
		public string IconPath => TabIconPath;

		/// <inheritdoc />
		public string IconHighlightPath => TabHighlightIconPath;

		/// <inheritdoc />
		public string IconSelectedPath => TabSelectedIconPath;

		/// <inheritdoc />
		public ManageTabs TabType => ManageTabs.MarineManuals;

		/// <summary>
		/// Gets the list of available manuals
		/// </summary>
		public IEnumerable<IHyperlink> Manuals { get; }

		/// <summary>
		/// Gets the command to open a manual
		/// </summary>
		public RelayCommand<IHyperlink> OpenManualCommand { get; }

		/// <summary>Initializes a new instance of the <see cref="MarineManualsTabViewModel"/> class.</summary>
		public MarineManualsTabViewModel(ILinkProcess linkProcess)
		{
			if (linkProcess == null)
			{
				throw new ArgumentNullException(nameof(linkProcess));
			}

			m_linkProcess = linkProcess;
			// The result of TryCreate is ignored; if parsing failed, faqUri would be null and the
			// hyperlink would carry a null Url, which StartOpenManual would dereference.
			Uri.TryCreate(SearchSupportUrl, UriKind.Absolute, out var faqUri);

			Manuals = new List<IHyperlink>
			{
				new Hyperlink(Resources.FAQTitle, faqUri)
			};

			// The generic RelayCommand takes the hyperlink as its command parameter, so the view
			// must bind one of the Manuals entries as the parameter.
			OpenManualCommand = new RelayCommand<IHyperlink>(StartOpenManual);
		}

		/// <inheritdoc />
		public void OnSelected()
		{
		}

		private void StartOpenManual(IHyperlink manual)
		{
			// Requires a non-null manual with a non-null Url, otherwise a NullReferenceException
			// is thrown; the result of TryStart is ignored.
			m_linkProcess.TryStart(manual.Url.AbsoluteUri);
		}
	}
}
