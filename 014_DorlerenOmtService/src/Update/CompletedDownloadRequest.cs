using Dorleren.Omt.Service.Update.Map;

namespace Dorleren.Omt.Service.Update
{
    /// <summary>
    /// Represents a request to set a completed map download.
    /// </summary>
    public class CompletedDownloadRequest
    {
        /// <summary>
        /// Gets or sets the update.
        /// </summary>
        public DetailedMapUpdate Update { get; set; }

        /// <summary>
        /// Gets or sets a value that determines whether images shall be included.
        /// </summary>
        public bool IncludeImages { get; set; }
    }
}
