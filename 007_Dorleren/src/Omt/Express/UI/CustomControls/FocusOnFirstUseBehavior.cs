using System.Windows;
using System.Windows.Interactivity;

namespace Dorleren.Omt.Express.UI.CustomControls
{
    /// <summary>
    /// Gives the keyboard focus to the element it is attached to the first time the element is
    /// loaded, so the screen's main action can be taken with the Enter key.
    /// </summary>
    public class FocusOnFirstUseBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += OnLoaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.Focus();
        }
    }
}
