using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Notification;
using Dorleren.Omt.Express.UI.Store.ConnectIq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using NLog;
 
namespace Dorleren.Omt.Express.UI.Media
{
    /// <summary>
    /// General View model for My Music management screen - composed of...
    ///    Tab pages of associated music management view (My Music & Music Apps)
    ///Specific operations are delegated to specific tabs
    /// </summary>
	public class MusicViewModel : ViewModelBase, INotificationConsumer, INavigateAware, IDisposable
	{
		/// <summary> Name of media notification for action from other apps </summary>
		public const string MediaNotifications = "Dorleren.Omt.Express.UI.Media.MusicNotifications";

		private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

		private ViewModelBase m_selectedTabItem;
		private readonly MyMusicTabViewModel m_myMusicTabViewModel;
		private readonly MusicAppsTabViewModel m_musicAppsTabViewModel;
		private readonly INavigationService m_navigationService;
		private readonly Func<MusicHelpViewModel> m_musicHelpDialogFactory;

		/// <summary> Tab control items collection</summary>
		public List<ViewModelBase> Tabs
		{
			get; private set;
		}

		/// <summary>
		/// Current Tab view model
		/// </summary>
		public ViewModelBase SelectedTabItem
		{
			get { return m_selectedTabItem; }
			set
			{
				  // Set returns true only when the value changed, so the tab IsSelected flags are
				  // updated only on a real switch.
				  if(Set(ref m_selectedTabItem, value) == true)
				  {
					    // Exactly one tab is flagged as selected, matching SelectedTabItem.
					    m_myMusicTabViewModel.IsSelected = (SelectedTabItem == m_myMusicTabViewModel); ;
					    m_musicAppsTabViewModel.IsSelected = (SelectedTabItem == m_musicAppsTabViewModel);
				  }
			}
		}

		/// <summary>
		/// Selected device to operate on for this music management
		/// </summary>
		public IClientDevice Device
		{
			get; private set;
		}

		/// <summary>
		/// Filter the notifications consumed by this consumer
		/// </summary>
		public IEnumerable<NotificationFilter> NotificationFilters
		{
			get; private set;
		}

		/// <summary>
		/// Indicates whether we can go back
		/// </summary>
		public bool CanGoBack
		{
			get { return true; }
		}

		/// <summary>
		/// Indicates whether we can go back to root
		/// </summary>
		public bool CanGoBackToRoot
		{
			get { return true; }
		}

		/// <summary>
		/// Command to invoke help for Music screen
        /// </summary>
        public ICommand HelpCommand { get; }

		/// <summary>
		/// Raised when the navigation configuration changes
		/// </summary>
		public event EventHandler<NavigationConfigurationEventArgs> NavigationConfigurationChanged;

		public MusicViewModel(
			INavigationService navigationService, 
			IClientDevice device, 
			MyMusicTabViewModel myMusicTabViewModel, 
			MusicAppsTabViewModel musicAppsTabViewModel, 
			Func<MusicHelpViewModel> musicHelpDialogFactory)
		{
			this.m_navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
			this.Device = device ?? throw new ArgumentNullException(nameof(device));
			this.m_myMusicTabViewModel = myMusicTabViewModel ?? throw new ArgumentNullException(nameof(myMusicTabViewModel)); ;
			this.m_musicAppsTabViewModel = musicAppsTabViewModel ?? throw new ArgumentNullException(nameof(musicAppsTabViewModel)); ;
			this.m_musicHelpDialogFactory = musicHelpDialogFactory ?? throw new ArgumentNullException(nameof(musicHelpDialogFactory));

			NotificationFilters = new[] { NotificationFilter.CreateFilter(MediaNotifications), NotificationFilter.CreateFilter(ManageAppsHelper.ManageAppsHelperNotifications) };

			this.HelpCommand = new RelayCommand(this.ShowHelpModal);


			Tabs = new List<ViewModelBase>
				{
					this.m_myMusicTabViewModel,
					this.m_musicAppsTabViewModel
				};
			// The first tab, My Music, is selected initially, which also sets both IsSelected
			// flags.
			SelectedTabItem = Tabs.FirstOrDefault();

			// This subscription keeps the apps tab referencing this view model until Dispose
			// removes it.
			this.m_musicAppsTabViewModel.PropertyChanged += MusicAppsTabOnPropertyChanged;
        }

		public void Dispose()
		{
			this.m_musicAppsTabViewModel.PropertyChanged -= MusicAppsTabOnPropertyChanged;
		}

        /// <summary>
        /// Called when navigating away from the Music Management view
        /// </summary>
        /// <param name="direction">The <see cref="NavigationDirection"/></param>
        /// <param name="args">The <see cref="NavigationArgs"/></param>
        /// <returns> False if we cancel navigation, true otherwise </returns>
        public bool OnNavigateAway(NavigationDirection direction, NavigationArgs args)
		{
			// The result of DiscardSelections decides navigation: false cancels leaving the
			// screen.
			return m_myMusicTabViewModel.DiscardSelections();
			
		}

		/// <summary>
		/// Respond to changes in IsSeleceted property on the apps tab container.
		/// We want to understand when the apps tab container is active or not.
		/// </summary>
		/// <param name="sender">The apps tab container.</param>
		/// <param name="e">Details about the property change</param>
		private void MusicAppsTabOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(MusicAppsTabViewModel.IsSelected))
			{
				// The two tabs are kept mutually exclusive. When the apps tab reports it is
				// deselected, My Music becomes selected. The recursive SelectedTabItem assignment
				// stops because Set returns false once the value is unchanged.
				m_myMusicTabViewModel.IsSelected = !m_musicAppsTabViewModel.IsSelected;
                //If I'm selected and the apps tab is no longer selected, select me
                if (m_myMusicTabViewModel.IsSelected)
				{
					SelectedTabItem = Tabs.FirstOrDefault();
				}
			}
		}

		/// <summary>
		/// Show modal dialogue to help the user get into the right tab
		/// </summary>
		private void ShowHelpModal()
	    {
		    // if user clicked refresh library button, re-query files from file system
		    if (m_navigationService.ShowModal(m_musicHelpDialogFactory(), true, ModalType.Generic))
		    {
			    // Not awaited, so the refresh runs after the modal has closed and this method has
			    // returned.
			    m_myMusicTabViewModel.RefreshLibraryCommand.ExecuteAsync();
		    }
	    }
	}
}
