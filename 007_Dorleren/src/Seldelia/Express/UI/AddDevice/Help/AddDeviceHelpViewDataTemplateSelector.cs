/*
 * Chooses the help view template: group items get the shared pod template, other items are looked
 * up in a dictionary keyed by the item itself, and anything else falls back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dorleren.Omt.Express.UI.AddDevice.Help
{
    public class AddDeviceHelpViewDataTemplateSelector : DataTemplateSelector
    {
        public ResourceDictionary DataTemplateDictionary { get; set; }

        public DataTemplate HelpItemPodDataTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return base.SelectTemplate(null, container);
            }

            //handle the tower device guys
            AddDeviceHelpItem helpItem = item as AddDeviceHelpItem;
            if (helpItem != null && helpItem.Children != null)
            {
                return HelpItemPodDataTemplate;
            }

            // For help items the lookup matches by reference, because that class doesn't override
            // Equals, so the shared static leaf instances can serve as keys.
            if (DataTemplateDictionary.Contains(item))
            {
                return (DataTemplate)DataTemplateDictionary[item];
            }

            //fallback
            return base.SelectTemplate(item, container);
        }
    }
}
