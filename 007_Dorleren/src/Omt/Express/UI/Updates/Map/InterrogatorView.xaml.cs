/*
 * Code-behind for a XAML user control; its constructor only loads the control's markup.
 */
using System.Windows;
using System.Windows.Controls;

using Dorleren.Omt.Express;

namespace Dorleren.Omt.Express.UI.Updates.Map
{
  public partial class InterrogatorView : UserControl
  {
    public InterrogatorView()
    {
      InitializeComponent();
    }
  }
}
