/*
 * Code-behind that loads the XAML layout for the message view.
 */
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.Navigation;

public partial class MessageView : UserControl
{
    public MessageView() => InitializeComponent();
}
