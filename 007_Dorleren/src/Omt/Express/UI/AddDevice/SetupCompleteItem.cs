using System.IO;
using Newtonsoft.Json;

namespace Dorleren.Omt.Express.UI.AddDevice
{
    /// <summary>
    /// One entry on the setup-complete screen, either the title or a tip. Descriptions can nest
    /// further items of the same shape.
    /// </summary>
    public sealed class SetupCompleteItem
    {
        /// <summary>
        /// Information to display before the Descriptions item.
        /// </summary>
        public string Body { get; set; }
        /// <summary>
        /// Parameterizable strings associated with the Body.
        /// </summary>
        public StringParameter[] BodyParameters { get; set; }
        /// <summary>
        /// List of the items to display in the control.
        /// </summary>
        public SetupCompleteItem[] Descriptions { get; set; }
        /// <summary>
        /// Header text of the item.
        /// </summary>
        public string Header { get; set; }
        /// <summary>
        /// Parameterizable strings associated with the Header.
        /// </summary>
        public StringParameter[] HeaderParameters { get; set; }
        /// <summary>
        /// The image to display, typically a device image.
        /// </summary>
        public string ImageUrl { get; set; }
        /// <summary>
        /// Pack URI of the image within the application's graphics resources.
        /// </summary>
        [JsonIgnore]
        public string FullImagePath => Path.Combine("pack://application:,,,/Resources/Graphics/", ImageUrl);
        /// <summary>
        /// Whether this item is being used as a title or tip item.
        /// </summary>
        public SetupCompleteItemType ItemType { get; set; }
    }
}
