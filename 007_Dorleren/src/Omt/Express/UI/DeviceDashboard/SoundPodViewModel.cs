/*
 * Dashboard tile that opens a fresh page of the device's slot sounds on each click, through an
 * owned factory. Its text comes from resources and its icons from fixed resource paths.
 */
using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Hunting;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Secondary tile that opens the page of the sounds in the device's slots.
/// </summary>
public class SoundPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly INavigationService           m_navigationService;
  /// <summary>
  /// Each call yields a new owned SoundsViewModel, so every click opens a new instance.
  /// </summary>
  private readonly Func<Owned<SoundsViewModel>> m_soundsViewFactory;

  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Sound_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Sound_Normal.png";

  public string Title => Properties.Resources.SoundPodTitle;

  public string Body => Properties.Resources.SoundPodDescription;

  /// <summary>
  /// The tile is always enabled; nothing in this class changes that.
  /// </summary>
  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public SoundPodViewModel(INavigationService navigationService, Func<Owned<SoundsViewModel>> soundsViewFactory)
  {
    m_navigationService = navigationService;
    m_soundsViewFactory = soundsViewFactory;
    // The command just runs the public Click, so code can trigger the same navigation directly.
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    m_navigationService.Navigate(m_soundsViewFactory());
  }
}
