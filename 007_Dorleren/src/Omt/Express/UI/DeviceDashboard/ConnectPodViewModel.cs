using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Secondary tile, shown when the device is linked to a Connect account, that opens the Connect
/// site.
/// </summary>
public class ConnectPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly ILinkProcess m_process;

  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Connect_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Connect_Normal.png";

  public string Title => Properties.Resources.ConnectPodTitle;

  public string Body => Properties.Resources.ConnectPodDescription;

  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public ConnectPodViewModel(ILinkProcess process)
  {
    m_process = process;
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    m_process.Start("https://connect.example");
  }
}
