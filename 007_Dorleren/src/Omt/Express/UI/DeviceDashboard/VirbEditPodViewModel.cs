/*
 * Secondary dashboard pod with fixed icons and a localized title and description. It is always
 * enabled, and a click hands the editor's download page address to the injected link process.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Dorleren.Omt.Express.UI.Util;

namespace Dorleren.Omt.Express.UI.DeviceDashboard;

/// <summary>
/// Secondary tile that opens the download page of the action camera's video editor.
/// </summary>
public class VirbEditPodViewModel : ViewModelBase, ISecondaryPod
{
  private readonly ILinkProcess m_process;

  /// <summary>
  /// Both image paths are application-relative strings that the binding resolves.
  /// </summary>
  public string HighlightPath { get; } = "/Resources/Graphics/Express_Pod_Icon_VirbEdit_Highlight.png";

  public string IconPath { get; } = "/Resources/Graphics/Express_Pod_Icon_VirbEdit_Normal.png";

  public string Title => Properties.Resources.VirbEditPodTitle;

  public string Body => Properties.Resources.VirbEditPodDescription;

  public bool IsEnabled { get; } = true;

  public ICommand ClickCommand { get; }

  public VirbEditPodViewModel(ILinkProcess process)
  {
    m_process = process;
    ClickCommand = new RelayCommand(Click);
  }

  public void Click()
  {
    m_process.Start("https://actioncam-edit.example");
  }
}
