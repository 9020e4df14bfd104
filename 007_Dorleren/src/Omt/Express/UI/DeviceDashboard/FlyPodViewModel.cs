/*
 * Secondary dashboard pod that, when clicked, asks the injected link process to open a fixed web
 * address. It shows fixed icon paths and title and body text taken from resources.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

public class FlyPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly ILinkProcess m_process;

  public string       HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Plane_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_Plane_Normal.png";

  public string Title => Properties.Resources.FlyDorlerenTitle;

  public string Body => Properties.Resources.FlyDorlerenDescription;

  public bool             IsEnabled    { get; } = true;
  public ICommand?        ClickCommand { get; private set; }

  public FlyPodViewModel(ILinkProcess process)
  {
    m_process = process;
    // Built without a can-execute predicate, so the command is always executable, which matches
    // IsEnabled being fixed at true.
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    m_process.Start("https://aviation-portal.example");
  }
}
