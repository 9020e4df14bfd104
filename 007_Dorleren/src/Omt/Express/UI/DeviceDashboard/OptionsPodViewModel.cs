/*
 * Secondary dashboard pod that opens device management when clicked. Its icon paths and resource
 * text are fixed. The click builds a new ManageDeviceViewModel through the injected factory,
 * starting from a default configuration, and hands it to the navigation service.
 */
using System;
using System.Windows.Input;
using Autofac.Features.OwnedInstances;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.Models;
using Dorleren.Omt.Express.UI.DeviceDashboard.DeviceManagement;
using Dorleren.Omt.Express.UI.Navigation;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

public class OptionsPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly INavigationService                                          m_navigationService;
  /// <summary>
  /// Autofac factory that returns an owned instance, so whoever holds the Owned wrapper decides
  /// when the view model and its dependencies are disposed.
  /// </summary>
  private readonly Func<ManageDeviceConfig, Owned<ManageDeviceViewModel>>      m_manageDeviceViewFactory;

  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Tools_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Tools_Normal.png";

  public string Title => Properties.Resources.ToolsAndContent;

  public string Body => Properties.Resources.ToolsAndContentDescription;

  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public OptionsPodViewModel(IClientDevice device, INavigationService navigationService, Func<ManageDeviceConfig, Owned<ManageDeviceViewModel>> manageDeviceViewFactory)
  {
    m_navigationService = navigationService;
    m_manageDeviceViewFactory = manageDeviceViewFactory;
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    // A fresh default config and a new owned view model are created on every click, so each
    // navigation gets its own instance.
    m_navigationService.Navigate(m_manageDeviceViewFactory(new ManageDeviceConfig()));
  }
}
