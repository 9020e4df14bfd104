/*
 * Dashboard tile that, when clicked, navigates to a page made by the manage-apps factory. Its
 * title and description come from resources, and it is always enabled.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Navigation;
using Dorleren.Omt.Express.UI.Store.ConnectIq;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Secondary tile that opens the page of the device's Connect IQ apps.
/// </summary>
public class ConnectIqPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly INavigationService          m_navigationService;
  private readonly ManageAppsViewModel.Factory m_manageAppsFactory;

  /// <summary>
  /// Pack-relative image paths for the tile's highlighted and normal states.
  /// </summary>
  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_ConnectIq_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_ConnectIq_Normal.png";

  public string Title => Properties.Resources.ConnectIqPodTitle;

  public string Body => Properties.Resources.ConnectIqPodDescription;

  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public ConnectIqPodViewModel(INavigationService navigationService, ManageAppsViewModel.Factory manageAppsFactory)
  {
    m_navigationService = navigationService;
    m_manageAppsFactory = manageAppsFactory;
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    // A new page is made on each click.
    m_navigationService.Navigate(m_manageAppsFactory());
  }
}
