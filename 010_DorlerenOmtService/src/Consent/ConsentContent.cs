using Dorleren.Omt.Service.Utility;

namespace Dorleren.Omt.Service.Consent
{
    /// <summary>
    /// Represents consent content that needs to be displayed to the user
    /// </summary>
    public class ConsentContent
    {
        /// <summary>
        /// Gets or sets the list of consent text body copy
        /// </summary>
        public ConsentCopy[] Content { get; set; }
        
        /// <summary>
        /// Gets or sets the list of consent text body links
        /// </summary>
        public ConsentLink[] Links { get; set; }
        
        /// <summary>
        /// Gets or sets the headline or title of this legal notice. For example, "Dorleren Connect Terms and Conditions"
        /// </summary>
        public string Headline { get; set; }

        /// <summary>
        /// Gets or sets the primary user response for this consent object. Example "I agree."
        /// </summary>
        public string PrimaryResponseText { get; set; }
        
        /// <summary>
        /// Gets or sets the secondary user response for this consent object. Example "No thanks."
        /// </summary>
        public string SecondaryResponseText { get; set; }
        
        /// <summary>
        /// Gets or sets the version of this consent object.
        /// </summary>
        public string Version { get; set; }
        
        /// <summary>
        /// Gets or sets the two-digit ISO 639-1 language code with optional country separated by a '-'. Example: “en-US” or “fr”
        /// </summary>
        public string Locale { get; set; }
    }
}
