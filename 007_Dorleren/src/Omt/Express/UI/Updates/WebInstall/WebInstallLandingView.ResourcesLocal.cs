/*
 * Each property looks up the resource whose key is its own name, in the resources' current
 * culture.
 */
namespace Dorleren.Omt.Express.UI.Updates.WebInstall
{
    public partial class WebInstallLandingView
    {
        /// <summary>
        /// The strings that the view's markup shows, read from the program's resources.
        /// </summary>
        public static class ResourcesLocal
        {
            /// <summary>
            /// nameof ties the key to the property name, so renaming a property without renaming
            /// its resource makes the lookup return null.
            /// </summary>
            public static string Display_Install_Wizard_Title_Text => Properties.Resources.ResourceManager.GetString(nameof(Display_Install_Wizard_Title_Text), Properties.Resources.Culture);

            public static string Display_Install_Wizard_Accept_Button => Properties.Resources.ResourceManager.GetString(nameof(Display_Install_Wizard_Accept_Button), Properties.Resources.Culture);

            public static string Display_Install_Wizard_Cancel_Button => Properties.Resources.ResourceManager.GetString(nameof(Display_Install_Wizard_Cancel_Button), Properties.Resources.Culture);
        }
    }
}
