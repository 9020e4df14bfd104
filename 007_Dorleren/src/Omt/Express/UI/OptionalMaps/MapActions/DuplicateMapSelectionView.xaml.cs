/*
 * Code-behind for a duplicate-map dialog and its view model. The view model chooses move-or-keep
 * text from the current storage tab and closes with a bool result.
 */
using System.Windows;
using System.Windows.Controls;
using Dorleren.Omt.Express.UI.Navigation;
using Microsoft.Win32;

namespace Dorleren.Omt.Express.UI.OptionalMaps.MapActions
{
	public partial class DuplicateMapSelectionView : UserControl
	{
		public DuplicateMapSelectionView()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// Result is set to true only through MoveCommand; KeepCommand closes without setting it.
	/// </summary>
	public class DuplicateMapSelectionViewModel : DialogViewModelBase<bool>
	{
		private readonly DeviceManagement.StorageLocation m_currentTab;

		public string ModalTitle { get; }
		public string ModalBody { get; }
		public string KeepButtonText { get; }

		public DuplicateMapSelectionViewModel(DeviceManagement.StorageLocation currentTab)
		{
			m_currentTab = currentTab;
			// The Internal tab offers moving to the device and keeping on removable storage, and
			// Sd offers the reverse; any other location throws.
			switch (m_currentTab)
			{
				case DeviceManagement.StorageLocation.Internal:
					ModalTitle = Properties.Resources.MoveToMyDeviceTitle;
					ModalBody = Properties.Resources.MoveToMyDeviceBody;
					KeepButtonText = Properties.Resources.KeepOnRemovableStorage;
					break;
				case DeviceManagement.StorageLocation.Sd:
					ModalTitle = Properties.Resources.MoveToRemovableStorageTitle;
					ModalBody = Properties.Resources.MoveToRemovableStorageBody;
					KeepButtonText = Properties.Resources.KeepOnMyDevice;
					break;
				default:
					throw new System.NotImplementedException();
			}

			MoveCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() => Close(true));
			KeepCommand = new GalaSoft.MvvmLight.Command.RelayCommand(CloseDialog);
		}

		public GalaSoft.MvvmLight.Command.RelayCommand MoveCommand { get; }
		public GalaSoft.MvvmLight.Command.RelayCommand KeepCommand { get; }

		private void Close(bool shouldMove)
		{
			Result = shouldMove;
			CloseDialog();
		}
	}
}
