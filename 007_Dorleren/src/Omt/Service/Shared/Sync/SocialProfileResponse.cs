using Newtonsoft.Json;

namespace Dorleren.Omt.Service.Shared.Sync
{
    /// <summary>
    /// The Social Profile Response
    /// </summary>
    public class SocialProfileResponse
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets the profile identifier.
        /// </summary>
        [JsonProperty("profileId")]
        public long ProfileId { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the name of the full.
        /// </summary>
        [JsonProperty("fullName")]
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the profile image URL large.
        /// </summary>
        [JsonProperty("profileImageUrlLarge")]
        public string ProfileImageUrlLarge { get; set; }

        /// <summary>
        /// Gets or sets the profile image URL medium.
        /// </summary>
        [JsonProperty("profileImageUrlMedium")]
        public string ProfileImageUrlMedium { get; set; }

        /// <summary>
        /// Gets or sets the profile image URL small.
        /// </summary>
        [JsonProperty("profileImageUrlSmall")]
        public string ProfileImageUrlSmall { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        [JsonProperty("location")]
        public string Location { get; set; }
        #endregion Public Properties
    }
}
