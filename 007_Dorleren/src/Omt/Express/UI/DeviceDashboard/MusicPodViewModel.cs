/*
 * Dashboard tile that opens a fresh music page on each click, through an owned factory. Its text
 * comes from resources and its icons from fixed resource paths.
 */
using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Media;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Secondary tile that opens the device's music page.
/// </summary>
public class MusicPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly INavigationService          m_navigationService;
  /// <summary>
  /// Each call yields a new owned MusicViewModel, so every click opens a new instance.
  /// </summary>
  private readonly Func<Owned<MusicViewModel>> m_musicViewFactory;

  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Music_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Music_Normal.png";

  public string Title => Properties.Resources.MusicPodTitle;

  public string Body => Properties.Resources.MusicPodDescription;

  /// <summary>
  /// The tile is always enabled; nothing in this class changes that.
  /// </summary>
  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public MusicPodViewModel(INavigationService navigationService, Func<Owned<MusicViewModel>> musicViewFactory)
  {
    m_navigationService = navigationService;
    m_musicViewFactory = musicViewFactory;
    // The command just runs the public Click, so code can trigger the same navigation directly.
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    m_navigationService.Navigate(m_musicViewFactory());
  }
}
