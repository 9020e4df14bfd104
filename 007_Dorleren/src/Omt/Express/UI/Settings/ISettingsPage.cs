using System.Threading.Tasks;

namespace Dorleren.Omt.Express.UI.Settings
{
    /// <summary>
    /// Represents a section view within the Account Settings Page.
    /// </summary>
    public interface ISettingsPage
    {
        /// <summary>
        /// Gets the heading title of this section.
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Called when we want to save any available changes that this section allows the user to modify.
        /// </summary>
        Task SaveSettingsAsync();
    }
}
