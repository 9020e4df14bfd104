/*
 * A FadeawayMessage whose Visibility defaults to Collapsed instead of Visible and still binds
 * two-way, so setting it to Visible later starts the fade countdown.
 */
using System.Windows;

namespace Dorleren.Omt.Express.UI.Controls
{
    public class InitiallyCollapsedFadeawayMessage : FadeawayMessage
    {
        static InitiallyCollapsedFadeawayMessage()
        {
            VisibilityProperty.OverrideMetadata(
                typeof(InitiallyCollapsedFadeawayMessage), new FrameworkPropertyMetadata(
                    Visibility.Collapsed, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        }
    }
}
