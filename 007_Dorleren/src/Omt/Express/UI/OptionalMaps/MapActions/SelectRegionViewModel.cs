/*
 * Supports a region picker for one map. A converter caches decoded bitmaps by URI, and the view
 * model lists the map's install options, tracks the selected one, and closes with that region and
 * the map action it implies. Each selection change refreshes the coverage image URI and rechecks
 * device space, setting ShowSpaceWarning when the space manager reports too little.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DeviceManagement;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Navigation;
using Networking.Omt.Dto.UniversalMaps;
using Operations.Map;

namespace Dorleren.Omt.Express.UI.OptionalMaps.MapActions
{
	public sealed class BitmapCacheConverter : IValueConverter
	{
		/// <summary>
		/// Entries are never removed, so each distinct URI keeps one decoded image for the
		/// converter's lifetime.
		/// </summary>
		readonly Dictionary<Uri, BitmapImage> _images = new Dictionary<Uri, BitmapImage>();

		public int Height { get; set; }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var uri = (Uri)value;

			BitmapImage image;
			if (_images.TryGetValue(uri, out image))
			{
				return image;
			}

			image = new BitmapImage();
			image.BeginInit();
			// Height is read only on a URI's first conversion; cached images keep the height they
			// were decoded with.
			image.DecodePixelHeight = Height;
			image.CacheOption = BitmapCacheOption.None;
			image.UriSource = uri;
			image.EndInit();
			return _images[uri] = image;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>
	/// Confirm sets Result to the region and action; CancelCommand closes without setting Result.
	/// </summary>
	public class SelectRegionViewModel : DialogViewModelBase<(MapInstallOption region, MapAction)?>
	{
		public delegate SelectRegionViewModel Factory(IDeviceSpaceManager deviceSpaceManager, MapItemViewModel mapItemVm);

		private readonly IDeviceSpaceManager
		m_deviceSpaceManager;
		private readonly MapItemViewModel _mapItemVm;

		public SelectRegionViewModel(IDeviceSpaceManager deviceSpaceManager, MapItemViewModel mapItemVm)
		{
			m_deviceSpaceManager = deviceSpaceManager ?? throw new ArgumentNullException(nameof(deviceSpaceManager));
			_mapItemVm = mapItemVm;
			MapTitle = mapItemVm.Map.Release.ProductGroupName;
			Regions = mapItemVm.Map.InstallOptions.ToList();

			// The backing field is set directly, so the setter's space check does not run; the
			// constructor calls that check itself just below.
			m_selectedRegion = mapItemVm.InstallOption;

			ConfirmCommand = new RelayCommand(Confirm);
			CancelCommand = new RelayCommand(CloseDialog);

			// The returned task is not awaited, so construction continues and the warning updates
			// when the check completes.
			EnsureEnoughSpaceAvailable();
			CoverageImage = new Uri(m_selectedRegion.PreviewUrl, UriKind.Absolute);
		}

		public string MapTitle { get; }

		private MapInstallOption m_selectedRegion;
		public MapInstallOption SelectedRegion
		{
			get => m_selectedRegion;
			set
			{
				// The space check and image refresh run only when Set reports an actual change.
				if (Set(ref m_selectedRegion, value))
				{
					EnsureEnoughSpaceAvailable();
					CoverageImage = new Uri(m_selectedRegion.PreviewUrl, UriKind.Absolute);
				}
			}
		}

		public List<MapInstallOption> Regions { get; }

		public bool ShowSpaceWarning
		{
			get => m_showSpaceWarning;
			set => Set(ref m_showSpaceWarning, value);
		}

		private bool m_showSpaceWarning;

		private Uri m_coverageImage;
		public Uri CoverageImage
		{
			get => m_coverageImage;
			set => Set(ref m_coverageImage, value);
		}

		public ICommand ConfirmCommand { get; }
		public ICommand CancelCommand { get; }

		private MapAction MapAction
		{
			get
			{
				// Example: a map originally on Sd, viewed on the Sd tab with the preferred region
				// selected, needs no action; choosing another region, or viewing the Internal tab,
				// yields an install to that tab's storage.
				if (_mapItemVm.OriginalStorageLocation == _mapItemVm.CurrentTab && SelectedRegion.IsPreferred)
				{
					return MapAction.None;
				}

				switch (_mapItemVm.CurrentTab)
				{
					case StorageLocation.Internal:
						return MapAction.InstallInternal;
					case StorageLocation.Sd:
						return MapAction.InstallRemovable;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		private void Confirm()
		{
			Result = (SelectedRegion, MapAction);
			CloseDialog();
		}

		private async Task EnsureEnoughSpaceAvailable()
		{
			var isEnough = await m_deviceSpaceManager.EnoughSpaceAvailableForMap(_mapItemVm, SelectedRegion,
					 MapAction);
			// The warning shows exactly when the space manager reports too little room for this
			// region and action.
			ShowSpaceWarning = !isEnough;
		}
	}
}
