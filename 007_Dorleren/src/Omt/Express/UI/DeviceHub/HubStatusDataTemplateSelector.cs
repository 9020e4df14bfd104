/*
 * Maps a hub item badge value to one of five templates set from XAML, so each badge state shows
 * its own visual.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.DeviceHub
{
    /// <summary>
    /// Selects the correct data templates for the hub item badges.
    /// </summary>
    public class HubStatusDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate InProgressTemplate { get; set; }
        public DataTemplate InErrorTemplate { get; set; }
        public DataTemplate GreenCheckTemplate { get; set; }
        public DataTemplate YellowExclamationTemplate { get; set; }
        public DataTemplate UpdatesAvailableTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The nullable cast yields null for anything that is not a boxed HubItemBadge, such as
            // a null item or another type, and those fall through to return null.
            var badge = item as HubItemBadge?;
            if (badge != null)
            {
                switch (badge.Value)
                {
                    case HubItemBadge.InProgress:
                        return InProgressTemplate;
                    case HubItemBadge.Error:
                        return InErrorTemplate;
                    case HubItemBadge.Success:
                        return GreenCheckTemplate;
                    case HubItemBadge.Warning:
                        return YellowExclamationTemplate;
                    case HubItemBadge.ActionsAvailable:
                        return UpdatesAvailableTemplate;
                }
            }

            // Also reached for a badge value outside the five listed cases.
            return null;
        }
    }
}
