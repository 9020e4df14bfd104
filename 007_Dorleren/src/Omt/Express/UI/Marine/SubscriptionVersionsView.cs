using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dorleren.Omt.Express.UI.Marine
{
    /// <summary>
    /// Hosts the views of a marine subscription's chart versions and holds the command that their
    /// view details buttons run.
    /// </summary>
    public class SubscriptionVersionsView : ContentControl
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(SubscriptionVersionsView));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
